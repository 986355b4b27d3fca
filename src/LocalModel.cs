using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace LocalModels
{
    /// <summary>
    /// One config table: the rows of Resources/Config/&lt;T&gt;.json (a JSON array), read once on
    /// first use.
    /// </summary>
    public class LocalModel<T>
    {
        private IList<T> elements;

        /// <summary>
        /// The rows in file order.
        /// </summary>
        public IList<T> GetAllElements()
        {
            if (elements == null)
            {
                TextAsset asset = Resources.Load<TextAsset>("Config/" + typeof(T).Name);
                elements = JsonMapper.ToObject<List<T>>(asset.text);
            }

            return elements;
        }
    }
}
