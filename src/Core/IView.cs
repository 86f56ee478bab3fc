/*
 * Lets a controller ask its view for a named redraw with a parameter map.
 */
using System.Collections.Generic;

namespace Core
{
    public interface IView
    {
        void OnUpdateUI(string function, Dictionary<string, object> param);
    }
}
