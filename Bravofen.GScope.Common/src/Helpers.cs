using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Bravofen.GScope.Common
{
    /// <summary>
    ///     Serves as a provider for helper functionality.
    /// </summary>
    public static class Helpers
    {
        #region public members
        #region description/enum helpers
        /// <summary>
        ///     Parses an enumeration's <see cref="DescriptionAttribute"/> from an enumeration value.
        /// </summary>
        /// <param name="enumType">The <see cref="Type"/> of the enumeration.</param>
        /// <param name="name">The textual representation of the enumeration value.</param>
        /// <returns>
        ///     If the enumeration constant has a <see cref="DescriptionAttribute"/> the content of the 
        ///     <see cref="DescriptionAttribute.Description"/> property is returned; if the enumeration constant does not
        ///     have one the name of enumeration constant is returned.
        /// </returns>
        /// <exception cref="ArgumentException">The name of the enumeration cannot be found in the given enumeration type.</exception>
        public static string GetDescription(Type enumType, string name)
        {
            // Both checks run before the reflection lookup, so a bad type or name raises
            // ArgumentException rather than an index or null error.
            if (!enumType.IsEnum)
                throw new ArgumentException("The given type is not an enumeration.");

            if (!Enum.IsDefined(enumType, name))
                throw new ArgumentException("The given name is not a defined constant in the given enumeration type.");

            // GetMember returns at least one entry here because the name was checked with
            // IsDefined. A Description of "" is returned as "", not as the name, so None yields
            // "".
            var match = enumType.GetMember(name)[0].GetCustomAttributes(true).OfType<DescriptionAttribute>();
            return match.Count() > 0 ? match.First().Description : name; 
        }

        /// <summary>
        ///     Parses an enumeration's <see cref="DescriptionAttribute"/> from an enumeration value.
        /// </summary>
        /// <param name="enumValue">The enumeration value to parse the description of.</param>
        /// <returns>
        ///     If the enumeration constant has a <see cref="DescriptionAttribute"/> the content of the 
        ///     <see cref="DescriptionAttribute.Description"/> property is returned; if the enumeration constant does not
        ///     have one the name of enumeration constant is returned.
        /// </returns>
        /// <remarks>
        ///     Internally the <see cref="GetDescription(Type, string)"/> method is called.
        /// </remarks>
        public static string GetDescription(this Enum enumValue)
        {
            // A combined flags value or an undefined numeric value has no name. GetName then
            // returns null and the call throws.
            return GetDescription(enumValue.GetType(), Enum.GetName(enumValue.GetType(), enumValue));
        }

        /// <summary>
        ///     Parses an enumeration constant from a given <see cref="DescriptionAttribute"/> string.
        /// </summary>
        /// <typeparam name="T">The <see cref="Type"/> of enumeration.</typeparam>
        /// <param name="description">The content of the attributes <see cref="DescriptionAttribute.Description"/> property.</param>
        /// <returns>The enumeration value that contains an attribute with the specified description or name.</returns>
        public static T ParseEnumFromDescription<T>(string description)
        {
            Type enumType = typeof(T);
            if (!enumType.IsEnum)
                throw new ArgumentException("The given type is not an enumeration.");

            // Fields are checked in declaration order. The first field whose description or name
            // matches wins, so a description equal to another constant's name is resolved by
            // order. The search is case-sensitive.
            foreach (var field in enumType.GetFields())
            {
                // GetFields includes the enum's instance value__ field, which has no description.
                // Passing "value__" matches it by name and returns the underlying value field, not
                // a constant.
                var match = Attribute.GetCustomAttributes(field, typeof(DescriptionAttribute)).OfType<DescriptionAttribute>();
                // check for description attribute first
                if (match != null && match.Count() > 0 && match.First().Description == description)
                    return (T)field.GetValue(null);
                // otherwise check for the name
                if (field.Name == description)
                    return (T)field.GetValue(null);
            }

            throw new ArgumentException("The specified string is neither a description nor a name of a " +
                "constant defined for the enumeration.", "description");
        }
        #endregion

        #region converter
        /// <summary>
        ///     Returns the bytes of an <see cref="IntPtr"/> instance.
        /// </summary>
        /// <param name="value">The <see cref="IntPtr"/> whose bytes shall be returned.</param>
        /// <returns>
        ///     The bytes that make up the <see cref="IntPtr"/>.
        /// </returns>
        public static byte[] GetBytes(IntPtr value)
        {
            // The byte count matches the process bitness: 4 bytes in a 32-bit process and 8 bytes
            // in a 64-bit one, in machine byte order.
            if (IntPtr.Size == 4)
                return BitConverter.GetBytes(value.ToInt32());
            if (IntPtr.Size == 8)
                return BitConverter.GetBytes(value.ToInt64());
            throw new ArgumentException("The value is of an invalid size.", "value");
        }

        /// <summary>
        ///     Returns the generic byte array of the specified generic array.
        /// </summary>
        /// <typeparam name="T">The type parameter.</typeparam>
        /// <param name="src">The generic array.</param>
        /// <returns>
        ///     The given generic array converted into a byte array.
        /// </returns>
        public static byte[] GetBytes<T>(this T[] src)
        {
            if (src == null)
                throw new ArgumentNullException("src");
            if (src.Length == 0)
                throw new ArgumentException("The specified source array does not contain any elements.");

            // For example, 3 ints give 3 * 4 = 12 bytes. BlockCopy accepts only primitive arrays,
            // so other element types throw.
            byte[] result = new byte[src.Length * Marshal.SizeOf(typeof(T))];
            Buffer.BlockCopy(src, 0, result, 0, result.Length);
            return result;
        }

        /// <summary>
        ///     Converts a byte array to an typed array.
        /// </summary>
        /// <typeparam name="T">The type parameter.</typeparam>
        /// <param name="src">The source array.</param>
        /// <returns>
        ///     The given byte array converted into a typed array.
        /// </returns>
        public static T[] ToTypedArray<T>(this byte[] src)
        {
            if (src == null)
                throw new ArgumentNullException("src");
            if (src.Length == 0)
                throw new ArgumentException("The specified source array does not contain any elements.");

            // The result length rounds down. For example, 10 bytes to int gives 2 elements, and
            // BlockCopy then copies all 10 bytes into 8 bytes of space and throws. The source
            // length has to be a multiple of the element size.
            T[] result = new T[src.Length / Marshal.SizeOf(typeof(T))];
            Buffer.BlockCopy(src, 0, result, 0, src.Length);
            return result;
        }
        #endregion

        #region colors
        /// <summary>
        ///     Converts a <see cref="Color"/> value to a hexadecimal color value.
        /// </summary>
        /// <param name="color">The <see cref="Color"/> value to be converted.</param>
        /// <param name="includeAlpha">
        ///     Indicates if the alpha value will be included. 
        ///     <c>true</c> to include the alpha value; otherwise <c>false</c>. 
        /// </param>
        /// <returns>
        ///     A string that represents the receiver fully in uppercase letters.
        /// </returns>
        /// <example>
        ///     <para>C#</para>
        ///     <code>
        ///         string yourForeColor = yourRichTextBox.ForeColor.ToHex(includeAlpha: true);
        ///     </code>
        /// </example>
        public static string ToHex(this Color color, bool includeAlpha = false)
        {
            // The alpha byte comes first, so opaque red with alpha gives "#FFFF0000" and without
            // alpha gives "#FF0000".
            if (includeAlpha)
                return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B).ToUpperInvariant();
            else
                return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B).ToUpperInvariant();
        }

        /// <summary>
        ///     Converts a hexadecimal representation of a color value into a <see cref="Color"/> instance.
        /// </summary>
        /// <param name="color">The <see cref="string"/> containing the hexadecimal representation.</param>
        /// <returns>An instance of the <see cref="Color"/> structure.</returns>
        /// <exception cref="ArgumentNullException">The specified string is <c>null</c>, empty or contains only whitespaces.</exception>
        /// <exception cref="ArgumentException">The specified string is not a valid hexadecimal color value.</exception>
        public static Color FromHex(string color)
        {
            // The pattern is anchored only at the start. Trailing characters such as "#FF0000zz"
            // are ignored, and a 7- or 8-digit string parses from its first 6 digits.
            Regex hashCodeMatcher = new Regex("^#((?'A'[0-9a-f]{2})?(?'R'[0-9a-f]{2})(?'G'[0-9a-f]{2})(?'B'[0-9a-f]{2}))");
            if (String.IsNullOrWhiteSpace(color))
                throw new ArgumentNullException("color");

            // Lowercasing lets "#FFAA00" match, because the pattern allows only lowercase hex
            // digits.
            Match colorMatch = hashCodeMatcher.Match(color.ToLowerInvariant());
            if (!colorMatch.Success)
                throw new ArgumentException("The specified string does not represent a valid hexadecimal color value.", "color");

            // Without an alpha group, the three-argument FromArgb gives a fully opaque colour.
            if (colorMatch.Groups["A"].Success)
                return Color.FromArgb(
                    Int32.Parse(colorMatch.Groups["A"].Value, NumberStyles.HexNumber),
                    Int32.Parse(colorMatch.Groups["R"].Value, NumberStyles.HexNumber),
                    Int32.Parse(colorMatch.Groups["G"].Value, NumberStyles.HexNumber),
                    Int32.Parse(colorMatch.Groups["B"].Value, NumberStyles.HexNumber));
            else
                return Color.FromArgb(
                    Int32.Parse(colorMatch.Groups["R"].Value, NumberStyles.HexNumber),
                    Int32.Parse(colorMatch.Groups["G"].Value, NumberStyles.HexNumber),
                    Int32.Parse(colorMatch.Groups["B"].Value, NumberStyles.HexNumber));
        }
        #endregion
        #endregion
    }
}
