/*
 * Converts each microflow once from the old separate error variables (lastErrorMessage,
 * lastSoapFaultCode and the others) to member paths on two object variables, latestError and
 * latestSoapFault. For each microflow it first moves any existing variables with those two names
 * to unique names, so the names become free for the new paths. It then visits every storage object
 * and renames definitions of those variables. It also rewrites the variable tokens in every
 * expression property through the replacement table and reparses the result. The renames happen
 * before the expression rewrite, so the new references to latestError do not land on a renamed
 * user variable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using Antlr.Runtime;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.MicroFlows.Expressions;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Projects.Conversions;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MicroFlows
{
    [Export(typeof(IOneTimeConversion))]
    public class ErrorObjectConversion : OneTimeConversionBase
    {
        private const string LATEST_ERROR_NAME = "latestError";
        private const string LATEST_SOAP_FAULT_NAME = "latestSoapFault";
        public override string Name { get { return "ErrorObjectConversion"; } }

        /// <summary>
        /// Old variable name to new member path; for example, $lastErrorType becomes
        /// $latestError/ErrorType. Names not listed stay unchanged.
        /// </summary>
        private static readonly Dictionary<string, string> replacements =
            new Dictionary<string, string>()
                {
                    {"lastErrorMessage", LATEST_ERROR_NAME +"/Message"},
                    {"lastErrorType", LATEST_ERROR_NAME +"/ErrorType"},
                    {"lastErrorStackTrace", LATEST_ERROR_NAME +"/Stacktrace"},
                    {"lastSoapFaultCode", LATEST_SOAP_FAULT_NAME +"/Code"},
                    {"lastSoapFaultReason", LATEST_SOAP_FAULT_NAME +"/Reason"},
                    {"lastSoapFaultNode", LATEST_SOAP_FAULT_NAME +"/Node"},
                    {"lastSoapFaultRole", LATEST_SOAP_FAULT_NAME +"/Role"},
                    {"lastSoapFaultDetail", LATEST_SOAP_FAULT_NAME +"/Detail"}
                };

        public override void Convert(IProject project)
        {
            foreach (var microflow in project.GetDocuments<MicroflowBase>(false, true))
            {
                // Replacement names are chosen per microflow, so each microflow may get different
                // names for its clashing variables.
                var latestErrorReplacement = microflow.GetUniqueVariableName(LATEST_ERROR_NAME, false);
                var latestSoapFaultReplacement = microflow.GetUniqueVariableName(LATEST_SOAP_FAULT_NAME, false);
                microflow.RenameVariable(LATEST_ERROR_NAME, latestErrorReplacement);
                microflow.RenameVariable(LATEST_SOAP_FAULT_NAME, latestSoapFaultReplacement);
                ((IStorageObject)microflow).ForEachStorageObjectDo<IStorageObject>(obj => {
                    // Variable definitions on this object that still use the two reserved names
                    // are moved to this microflow's replacement names.
                    RenameLatestErrorDefinitions(obj, latestErrorReplacement, latestSoapFaultReplacement);
                    obj.UpdateEachProperty<MicroFlowExpression>(expr => {
                        if (expr == null)
                            return null;
                        // Only variable tokens are rewritten; their text starts with "$", which
                        // is stripped before the lookup and put back afterwards. Names not in the
                        // table are kept as they are.
                        foreach (var token in expr.Tokens.Where(t => t.Type == MicroFlowExpressionLexer.VARIABLE)) {
                            var name = token.Text.Substring(1);
                            // For example, the token "$lastSoapFaultReason" gives the name
                            // "lastSoapFaultReason", and is rewritten to
                            // "$latestSoapFault/Reason".
                            token.Text = "$" + replacements.GetOrDefault(name, name);
                        }
                        // The edited token texts are joined back into a string and parsed again,
                        // and the expression built from the new text replaces the old property
                        // value.
                        return MicroFlowExpression.FromString(expr.ToString());
                    });
                    return true;
                });
            }
        }       

        /// <summary>
        /// Covers the two shapes of variable definition: a plain VariableName, and an optional
        /// Variable object that is skipped when null. Either shape may also occur on the same
        /// object, and both are checked.
        /// </summary>
        private static void RenameLatestErrorDefinitions(IStorageObject obj, string latestErrorReplacement,  string latestSoapFaultReplacement)
        {
            var varSource = obj as IVariableSource;
            if (varSource != null)
            {
                if (varSource.VariableName == LATEST_ERROR_NAME)
                    varSource.VariableName = latestErrorReplacement;
                if (varSource.VariableName == LATEST_SOAP_FAULT_NAME)
                    varSource.VariableName = latestSoapFaultReplacement;
            }
            
            var maybeVarSource = obj as IMaybeVariableSource;
            if (maybeVarSource != null && maybeVarSource.Variable != null)
            {
                if (maybeVarSource.Variable.Name == LATEST_ERROR_NAME)
                    maybeVarSource.Variable.Name = latestErrorReplacement;
                if (maybeVarSource.Variable.Name == LATEST_SOAP_FAULT_NAME)
                    maybeVarSource.Variable.Name = latestSoapFaultReplacement;        
            }
        }
    }
}
