using System;
using System.Linq;
using System.Text;

using StringTables;

namespace App.Controls
{
    /// <summary>
    /// Set of helpers with regard to <see cref="System.Exception"/> handling and manipulation
    /// </summary>
    internal static class ExceptionFormatter
    {
        /// <summary>
        /// Returns string enumerating the exception and its inner exceptions in recursive manner
        /// </summary>
        /// <example>
        /// Suppose you have the following chain of exceptions: <br/>
        /// <br/>
        /// A with TargetSite = "SomeMethodA()" and InnerException = "B" <br/> 
        /// B with TargetSite = "SomeMethodB()" and InnerException = "IndexOutOfRangeException" <br/>
        /// IndexOutOfRangeException with TargetSite = "SomeMethodC()" <br/>
        /// <br/>
        /// Then, for example, Exception.Format() will return the following string: <br/>
        ///  <br/>
        /// "IndexOutOfRangeException in SomeMethodC()<br/>
        /// --> B in SomeMethod() <br/>
        /// ----> A in SomeMethod()" <br/>
        /// </example>
        /// <param name="exception">The exception to format</param>
        /// <param name="levelShiftMark">Level shift mark (Default = "\t")</param>
        /// <param name="maxRecursionDepth">Maximum level of exception details to output</param>
        /// <returns>Formatted exception</returns>
        public static string Format(this Exception exception, string levelShiftMark = "\t", int maxRecursionDepth = 30) => Format(exception, levelShiftMark, 0, maxRecursionDepth);

        /// <summary>
        /// Returns string enumerating the exception and its inner exceptions in recursive manner
        /// </summary>
        /// <example>
        /// Suppose you have the following chain of exceptions: <br/>
        /// <br/>
        /// A with TargetSite = "SomeMethodA()" and InnerException = "B" <br/> 
        /// B with TargetSite = "SomeMethodB()" and InnerException = "IndexOutOfRangeException" <br/>
        /// IndexOutOfRangeException with TargetSite = "SomeMethodC()" <br/>
        /// <br/>
        /// Then, for example, Exception.Format() will return the following string: <br/>
        ///  <br/>
        /// "IndexOutOfRangeException in SomeMethodC()<br/>
        /// --> B in SomeMethod() <br/>
        /// ----> A in SomeMethod()" <br/>
        /// </example>
        /// <param name="exception">The exception to format</param>
        /// <param name="levelShiftMark">Level shift mark (Default = "\t")</param>
        /// <param name="iteration">Current recursion iteration</param>
        /// <param name="maxRecursionDepth">Maximum level of exception details to output</param>
        /// <returns>Formatted exception</returns>
        private static string Format(this Exception exception, string levelShiftMark, int iteration = 0, int maxRecursionDepth = 10)
        {
            // A null exception gives null, not an empty string.
            if (exception == null)
            {
                return null;
            }

            // Iteration starts at 0, so with a depth of 30, levels 0 to 29 are formatted and level
            // 30 becomes a marker holding the limit. A depth of 0 or less replaces even the top
            // exception with the marker.
            if (iteration > maxRecursionDepth - 1)
            {
                return string.Format(EncodedStrings.ResourceString21(), maxRecursionDepth);
            }

            // An exception that was never thrown has no stack trace, so that part is left out
            // rather than printed empty.
            var trace = String.IsNullOrEmpty(exception.StackTrace) ? EncodedStrings.ResourceString1() : GetLevelShift(levelShiftMark, iteration) + EncodedStrings.ResourceString22() + exception.StackTrace;
            var result = new StringBuilder(EncodedStrings.ResourceString23() + exception.GetType().Name + EncodedStrings.ResourceString24() + exception.Message + trace);

            // This is checked before InnerException because an AggregateException exposes only its
            // first inner exception there; this branch lists every one.
            if (exception is AggregateException exceptions)
            {
                var exceptionNumber = 0;
                foreach (var innerException in exceptions.InnerExceptions)
                {
                    var format = Format(innerException, levelShiftMark, iteration + 1, maxRecursionDepth);
                    // Inner exceptions are numbered from 0 and indented one level deeper. They all
                    // pass the same next iteration, so the cap limits nesting depth, not the
                    // number listed.
                    result.Append(GetLevelShift(levelShiftMark, iteration + 1) + string.Format(EncodedStrings.ResourceString25(), exceptionNumber++, format));
                }
            }
            else if (exception.InnerException != null)
            {
                var format = Format(exception.InnerException, levelShiftMark, iteration + 1, maxRecursionDepth);
                result.Append(GetLevelShift(levelShiftMark, iteration + 1) + EncodedStrings.ResourceString26() + format);
            }

            return result.ToString();
        }

        /// <summary>
        /// Returns level shift string with a <paramref name="shiftMark"/> specified and based on shift level <paramref name="level"/>
        /// </summary>
        /// <param name="shiftMark">Level shift mark</param>
        /// <param name="level">Level of shift</param>
        /// <returns>Level shift string</returns>
        private static string GetLevelShift(string shiftMark, int level)
        {
            // For example, the mark "\t" at level 2 yields two tabs.
            var levelShift = level > 0
                ? string.Concat(Enumerable.Repeat(shiftMark, level))
                : EncodedStrings.ResourceString1();

            // Every shift begins with a new line, so each appended part starts on its own line.
            return Environment.NewLine + levelShift;
        }
    }
}
