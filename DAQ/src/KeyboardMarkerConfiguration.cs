/*
 * Holds the marker signal descriptions for the keyboard marker component. Clone builds a new
 * configuration and copies the list entries, so the clone shares the same description objects but
 * can add or remove entries on its own.
 */
using System;
using System.Collections.Generic;
using FendaRel;

namespace DAQ
{
    [Serializable]
    public class KeyboardMarkerConfiguration : ConfigurationDataBase
    {
        public List<AsynchronSignalDescription> AsynchronSignalDescriptionList { get; set; }

        public KeyboardMarkerConfiguration()
        {
            Name = "KeyboardMarker";
            AsynchronSignalDescriptionList = new List<AsynchronSignalDescription>();
        }

        public override System.Object Clone()
        {
            var configuration = new KeyboardMarkerConfiguration();
            configuration.AsynchronSignalDescriptionList.AddRange(AsynchronSignalDescriptionList);
            return configuration;
        }
    }
}
