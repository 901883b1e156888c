using FendaRel;
using System.Collections.Generic;

namespace GFeaturePanes
{
    public class GViewerPaneFactory
    {
        protected static GViewerPaneFactory Instance = null;

        protected GViewerPaneFactory()
        {
        }

        protected static readonly SortedDictionary<string, GViewerPane> Prototypes =
                    new SortedDictionary<string, GViewerPane>();

        // This is a hack to get the string name into a class and could be done with the Type class
        // if the programmer was smart enough.
        public static GViewerPane GetPaneByName(string name, GFeature theFeature)
        {
            if (name == "GViewerValuesPane") return new GViewerValuesPane(theFeature);
            if (name == "GViewerSpectrumPane") return new GViewerSpectrumPane(theFeature);
            if (name == "GViewerBarPane") return new GViewerBarPane(theFeature);

            return null;
        }
    }
}
