using System.Collections.Generic;

namespace ZALLAFEN.Intranet.App.BL.Utils
{
    /// <summary>
    /// Form fields of a POST, sent form-url-encoded in the order they were added.
    /// </summary>
    public class PostRequestBody : List<KeyValuePair<string, string>>
    {
        public void Add(string name, string value)
        {
            Add(new KeyValuePair<string, string>(name, value));
        }
    }
}
