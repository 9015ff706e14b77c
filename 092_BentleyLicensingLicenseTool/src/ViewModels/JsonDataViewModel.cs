/*
 * Holds a JSON object as indented text for display: SetJson parses its input and stores the
 * reformatted form in JsonString.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json.Linq;

namespace Bentley.Licensing.LicenseTool.ViewModels
{
    public class JsonDataViewModel : ViewModelBase
    {
        private string _data;

        public string JsonString
        {
            get { return _data; }
            set
            {
                if (_data != value)
                {
                    _data = value;
                    RaisePropertyChanged(() => JsonString);
                }
            }
        }

        public void SetJson(string js)
        {
            JsonString = FormatJson(js);
        }

        private string FormatJson(string js)
        {          
            // JObject.Parse throws for invalid JSON or a top-level array, and in that case
            // JsonString stays unchanged.
            JObject parsedObject = JObject.Parse(js);
            return parsedObject.ToString();
        }
    }
}
