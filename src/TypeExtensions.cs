/*
 * Adds two reflection helpers on Type: a null-checked test of whether a type can be assigned to a
 * generic target, and a name of the form full name, comma, assembly short name, such as
 * "System.IO.Stream, System.Private.CoreLib".
 */
namespace System
{
    /// <summary>
    /// 类型扩展方法类
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// 判断该类型的值能否赋给<typeparamref name="TTarget"/>类型
        /// </summary>
        public static bool IsAssignableTo<TTarget>(this Type type)
        {
            Check.NotNull(type, nameof(type));

            return typeof(TTarget).IsAssignableFrom(type);
        }

        /// <summary>
        /// 获取类型全名及其程序集名称
        /// </summary>
        public static string GetFullNameWithAssemblyName(this Type type)
        {
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }
    }
}
