using System;

namespace IoHdf5GComponent
{
    /// <summary>
    /// Subject and session fields a user has to fill in before the recording settings are
    /// accepted; set by an administrator in the IoConfigurationDialog.
    /// </summary>
    [Serializable]
    public class MandatoryFields
    {
        public bool LastNameMandatory { get; set; }
        public bool FirstNameMandatory { get; set; }
        public bool DayOfBirthMandatory { get; set; }
        public bool SessionMandatory { get; set; }
    }
}
