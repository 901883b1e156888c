using System;
using System.IO;

using gSCOPE_qtLib;

namespace Bravofen.GScope.Common
{
    /// <summary>
    ///     Defines a montage.
    /// </summary>
    public class Montage
    {
        #region fields
        /// <summary>
        /// Each instance owns one COM object, created in the constructor. The object is readonly
        /// and is never released here.
        /// </summary>
        private readonly gSCOPE_qtLib.gMONcreatorMontageImpl _comObject;
        #endregion

        #region constructor
        /// <summary>
        ///     Initializes a new instance of the <see cref="Montage"/> class.
        /// </summary>
        public Montage()
        {
            _comObject = new gSCOPE_qtLib.gMONcreatorMontageImpl();
        }
        #endregion

        #region public members
        /// <summary>
        ///     Returns the underlying COM object.
        /// </summary>
        /// <returns>The underlying COM object.</returns>
        public gSCOPE_qtLib.gMONcreatorMontageImpl GetUnderlyingCOMObject()
        {
            // Callers get the live object, not a copy, so any change they make through it changes
            // this montage.
            return _comObject;
        }

        /// <summary>
        ///     Creates a new <see cref="Montage"/> from a specified file.
        /// </summary>
        /// <param name="filename">The file containing a montage definition.</param>
        /// <returns>
        ///     An <see cref="Montage"/> instance containing the montage definition read from the passed file.
        /// </returns>
        /// <exception cref="ArgumentNullException">The specified filename is <c>null</c>.</exception>
        /// <exception cref="FileNotFoundException">
        ///     The file named by the <paramref name="filename"/> parameter does not exist or the caller does not have 
        ///     sufficient permissions to read the file.
        /// </exception>
        /// <exception cref="InvalidDataException">The specified file does not contain a valid montage definition.</exception>
        public static Montage FromFile(string filename)
        {
            if (filename == null)
                throw new ArgumentNullException("filename");
            // The check runs before the COM object is created. The file can still disappear before
            // it is loaded, and that case surfaces as InvalidDataException.
            if (!File.Exists(filename))
                throw new FileNotFoundException("The file identified by the specified filename does not exist or the caller " +
                    "does not have sufficient permissions to read the file.");

            try
            {
                Montage montage = new Montage();
                // Any failure, including COM errors reported through the error check, is wrapped
                // as InvalidDataException with the inner exception kept.
                COM.InvokeCOM( delegate() { montage._comObject.COMloadFromFile(filename); } );
                return montage;
            }
            catch (Exception e)
            {
                throw new InvalidDataException("The specified file does not contain a valid montage definition. " + e.Message, e);
            }
        }

        /// <summary>
        ///     Creates a new <see cref="Montage"/> from a specified string.
        /// </summary>
        /// <param name="montageDefinition">The string containing a montage definition.</param>
        /// <returns>
        ///     An <see cref="Montage"/> instance containing the montage definition read from the passed string.
        /// </returns>
        /// <exception cref="ArgumentNullException">The specified montage definition is <c>null</c>.</exception>
        /// <exception cref="FormatException">
        ///     The content of the passed string is of an invalid format.
        /// </exception>
        public static Montage Parse(string montageDefinition)
        {
            if (montageDefinition == null)
                throw new ArgumentNullException("montageDefinition");

            try
            {
                Montage montage = new Montage();
                // Any failure, including COM errors, is turned into FormatException. An empty
                // string is not rejected here and is passed to the COM loader.
                COM.InvokeCOM( delegate() { montage._comObject.COMloadFromString(montageDefinition); } );
                return montage;
            }
            catch (Exception e)
            {
                throw new FormatException("The specified string is of an invalid format. " + e.Message, e);
            }
        }

        /// <summary>
        ///     Serializes the current montage.
        /// </summary>
        /// <returns>
        ///     A serialized montage containing the monatge definition.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        ///     The current instance is not initialized or an error occurred during the serialization.
        /// </exception>
        public string Serialize()
        {
            // The constructor always assigns the object, so this check cannot be true for an
            // instance built through the shown code.
            if (_comObject == null)
                throw new InvalidOperationException("The current instance is not initialized.");

            // try to serialize the monatge
            try
            {
                // Failures are wrapped in InvalidOperationException, and the COM error's message
                // is appended.
                return COM.InvokeCOM(() => { return _comObject.COMgetSerializedMontageInformation(); });
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("An error occurred during serialization. "
                    + e.Message, e);
            }
        }
        #endregion
    }
}
