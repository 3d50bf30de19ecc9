/*
 * Plugin that maps document types to factories, each producing a microflow action that calls a
 * document of that type. Init registers factories for microflows, which give microflow call
 * actions, and for Java actions, which give Java action call actions. Callers can test an object
 * with CanCreateAction before calling CreateAction, and both look the object up by its exact
 * runtime type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.MicroFlows.Actions;
using Zenranix.Modeler.MicroFlows.Actions.Calls.JavaActionCallActions;
using Zenranix.Modeler.MicroFlows.Actions.Calls.MicroflowCallActions;
using Zenranix.Modeler.Plugins;

namespace Zenranix.Modeler.MicroFlows
{
    [Export(typeof(IPlugin))]
    public class ActionCreatorRegistry : PluginBase<ActionCreatorRegistry>
    {
        /// <summary>
        /// Keyed by exact runtime type: a subclass of a registered type finds no entry, because
        /// lookups use GetType and not assignability.
        /// </summary>
        private readonly Dictionary<Type, Func<object, MicroflowAction>> actionCreators = new Dictionary<Type, Func<object, MicroflowAction>>();

        public void Add<T>(Func<T, MicroflowAction> createAction)
        {
            Validate.ArgumentNotNull(createAction, "createAction");

            // Dictionary.Add throws if T is already registered, so each type has at most one
            // creator. The wrapper casts the object back to T before calling the typed factory.
            actionCreators.Add(typeof(T), obj => createAction((T)obj));
        }

        public override void Init()
        {
            base.Init();
            Add<Microflow>(mf => new MicroFlowCallAction(null) { MicroFlowCall = { MicroflowId = mf.Identifier } });
            Add<Zenranix.Modeler.JavaActions.JavaAction>(ja => new JavaActionCallAction(null) { JavaActionId = ja.Identifier });
        }

        internal bool CanCreateAction(object obj)
        {
            Validate.ArgumentNotNull(obj, "obj");
            Type documentType = obj.GetType();
            return actionCreators.ContainsKey(documentType);
        }

        internal MicroflowAction CreateAction(object obj)
        {
            Validate.ArgumentNotNull(obj, "obj");
            Type documentType = obj.GetType();

            if (!actionCreators.ContainsKey(documentType))
            {
                throw new InvalidOperationException(string.Format("no action creator for type '{0}'", documentType.FullName));
            }

            // The check above turns a missing creator into an InvalidOperationException that names
            // the type, instead of a KeyNotFoundException.
            return actionCreators[documentType](obj);
        }
    }
}
