/*
 * Dispatches string-named events to handler methods that a subclass registers. The key is the
 * handler's own method name, so a handler must be named exactly as the event it answers.
 * Registering a second method with the same name replaces the first.
 */
using System;
using System.Collections.Generic;

namespace Core
{
    /// <summary>
    /// Handlers are kept under their method names, which the view's events name by string.
    /// </summary>
    public class UIController
    {
        protected IView View;
        private Dictionary<string, Action<Dictionary<string, object>>> handlers = new Dictionary<string, Action<Dictionary<string, object>>>();

        public virtual void StartController(IView view)
        {
            View = view;
        }

        protected void RegisterHandlerEvent(Action<Dictionary<string, object>> handler)
        {
            handlers[handler.Method.Name] = handler;
        }

        protected void UnRegisterHandlerEvent(Action<Dictionary<string, object>> handler)
        {
            handlers.Remove(handler.Method.Name);
        }

        public void HandleEvent(string function, Dictionary<string, object> param)
        {
            Action<Dictionary<string, object>> handler;
            // An unknown or unregistered name is ignored, so events sent after unregistering do
            // nothing.
            if (handlers.TryGetValue(function, out handler))
            {
                handler(param);
            }
        }
    }
}
