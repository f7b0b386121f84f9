/*
 * Argument guards that throw ArgumentNullException, ArgumentException or
 * ArgumentOutOfRangeException on bad input and otherwise hand the value back, so a call can wrap
 * an assignment. The string guards follow one order: an emptiness test, then the upper length
 * bound, then a lower bound that applies only when minLength is above zero. The Range family
 * compares as decimal, so integer arguments convert implicitly, and each bound can be made
 * inclusive or exclusive.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace System
{
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these guards instead of entering them.
    /// </summary>
    [DebuggerStepThrough]
    public static class Check
    {
        /// <summary>
        /// Generic null test; for a non-nullable value type the comparison is never true, so the
        /// value always passes through.
        /// </summary>
        public static T NotNull<T>(T value, string parameterName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(parameterName);
            }

            return value;
        }

        public static T NotNull<T>(T value, string parameterName, string message)
        {
            if (value == null)
            {
                throw new ArgumentNullException(parameterName, message);
            }

            return value;
        }

        /// <summary>
        /// This overload reports null as ArgumentException rather than ArgumentNullException, and
        /// an empty string passes unless minLength is positive.
        /// </summary>
        public static string NotNull(string value, string parameterName, int maxLength = int.MaxValue, int minLength = 0)
        {
            if (value == null)
            {
                throw new ArgumentException(parameterName + " can not be null!", parameterName);
            }

            if (value.Length > maxLength)
            {
                throw new ArgumentException($"{parameterName} length must be equal to or lower than {maxLength}!", parameterName);
            }

            // A minLength of zero or below disables the lower bound, so the default accepts any
            // length including zero.
            if (minLength > 0 && value.Length < minLength)
            {
                throw new ArgumentException($"{parameterName} length must be equal to or bigger than {minLength}!", parameterName);
            }

            return value;
        }

        public static string NotNullOrWhiteSpace(string value, string parameterName, int maxLength = int.MaxValue, int minLength = 0)
        {
            // Whitespace-only strings such as "  " fail here as well as null and empty ones.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException(parameterName + " can not be null, empty or white space!", parameterName);
            }

            if (value.Length > maxLength)
            {
                throw new ArgumentException($"{parameterName} length must be equal to or lower than {maxLength}!", parameterName);
            }

            if (minLength > 0 && value.Length < minLength)
            {
                throw new ArgumentException($"{parameterName} length must be equal to or bigger than {minLength}!", parameterName);
            }

            return value;
        }

        public static string NotNullOrEmpty(string value, string parameterName, int maxLength = int.MaxValue, int minLength = 0)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException(parameterName + " can not be null or empty!", parameterName);
            }

            if (value.Length > maxLength)
            {
                throw new ArgumentException($"{parameterName} length must be equal to or lower than {maxLength}!", parameterName);
            }

            if (minLength > 0 && value.Length < minLength)
            {
                throw new ArgumentException($"{parameterName} length must be equal to or bigger than {minLength}!", parameterName);
            }

            return value;
        }

        public static ICollection<T> NotNullOrEmpty<T>(ICollection<T> value, string parameterName)
        {
            if (value.IsNullOrEmpty())
            {
                throw new ArgumentException(parameterName + " can not be null or empty!", parameterName);
            }

            return value;
        }

        /// <summary>
        /// A null type throws through NotNull first; otherwise the type must pass
        /// IsAssignableTo&lt;TBaseType&gt;, and the message names both types with assembly
        /// information.
        /// </summary>
        public static Type AssignableTo<TBaseType>(Type type, string parameterName)
        {
            NotNull(type, parameterName);

            if (!type.IsAssignableTo<TBaseType>())
            {
                throw new ArgumentException(parameterName + " (type of " + type.AssemblyQualifiedName + ") should be assignable to the " + typeof(TBaseType).GetFullNameWithAssemblyName() + "!");
            }

            return type;
        }

        /// <summary>
        /// Null is accepted here when minLength is zero or below, and the maxLength check is then
        /// skipped as well; for example, Length(null, "n", 10) returns null.
        /// </summary>
        public static string Length(string value, string parameterName, int maxLength, int minLength = 0)
        {
            // A positive minLength makes the value required, so null or empty fails before the
            // length comparison.
            if (minLength > 0)
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException(parameterName + " can not be null or empty!", parameterName);
                }

                if (value.Length < minLength)
                {
                    throw new ArgumentException($"{parameterName} length must be equal to or bigger than {minLength}!", parameterName);
                }
            }

            if (value != null && value.Length > maxLength)
            {
                throw new ArgumentException($"{parameterName} length must be equal to or lower than {maxLength}!", parameterName);
            }

            return value;
        }
        /// <summary>
        /// Checks value against an interval whose ends are closed or open by flag; for any flag
        /// pair exactly one of the four blocks applies, and its message shows the interval in
        /// bracket notation. For example, value 10 with min 0 and max 10 passes when includeMax is
        /// true but throws when it is false.
        /// </summary>
        public static void Range(string paramName, decimal value, decimal min, decimal max, Boolean includeMin = true, Boolean includeMax = true)
        {
            //[]
            if (includeMin & includeMax)
            {
                if (value < min || value > max)
                {
                    throw new ArgumentOutOfRangeException(paramName, value, $"{value}超出有效范围;[{min},{max}]");
                }
            }
            //[)
            if (includeMin && !includeMax)
            {
                if (value < min || value >= max)
                {
                    throw new ArgumentOutOfRangeException(paramName, value, $"{value}超出有效范围;[{min},{max})");
                }
            }
            //(]
            if (!includeMin & includeMax)
            {
                if (value <= min || value > max)
                {
                    throw new ArgumentOutOfRangeException(paramName, value, $"{value}超出有效范围;({min},{max}]");
                }
            }
            //()
            if (!includeMin && !includeMax)
            {
                if (value <= min || value >= max)
                {
                    throw new ArgumentOutOfRangeException(paramName, value, $"{value}超出有效范围;({min},{max})");
                }
            }
        }
        /// <summary>
        /// One-sided lower bound; with includeMin false a value equal to min throws, e.g.
        /// RangeMin("p", 0, 0, false).
        /// </summary>
        public static void RangeMin(string paramName, decimal value, decimal min, Boolean includeMin = true)
        {
            //[]
            if (includeMin)
            {
                if (value < min)
                {
                    throw new ArgumentOutOfRangeException(paramName, value, $"{value}超出有效范围;[{min},无穷大]");
                }
            }
            //()
            if (!includeMin)
            {
                if (value <= min)
                {
                    throw new ArgumentOutOfRangeException(paramName, value, $"{value}超出有效范围;({min},无穷大]");
                }
            }
        }
        /// <summary>
        /// One-sided upper bound mirroring RangeMin: includeMax true accepts a value equal to max,
        /// and false rejects it.
        /// </summary>
        public static void RangeMax(string paramName, decimal value, decimal max, Boolean includeMax = true)
        {
            //[]
            if (includeMax)
            {
                if (value > max)
                {
                    throw new ArgumentOutOfRangeException(paramName, value, $"{value}超出有效范围;[无穷小,{max}]");
                }
            }            
            //()
            if (!includeMax)
            {
                if (value >= max)
                {
                    throw new ArgumentOutOfRangeException(paramName, value, $"{value}超出有效范围;(无穷小,{max}]");
                }
            }
        }
    }
}
