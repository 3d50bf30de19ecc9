using System.Collections.Generic;

namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
    /// <summary>An action an App Store app offers: its name, documentation, parameters and return value.</summary>
    public class MxAppAction
    {
        public string Name { get; set; }
        public string Documentation { get; set; }
        public List<MxAppActionParameter> Parameters { get; set; }
        public string ReturnValue { get; set; }
    }

    /// <summary>A parameter of an MxAppAction.</summary>
    public class MxAppActionParameter
    {
        public string Name { get; set; }
        public string Type { get; set; }
    }
}
