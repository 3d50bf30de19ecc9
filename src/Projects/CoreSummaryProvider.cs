/*
 * Registers summary text builders for four model object types. Each builder is a lambda that reads
 * stored values from a generic object and turns them into a short description.
 */
using System.Collections.Generic;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MicroFlows.Actions.Object.Change;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Texts;
using System.ComponentModel.Composition;

namespace Zenranix.Modeler.Projects
{
    [Export(typeof(ISummaryProvider))]
    internal class CoreSummaryProvider : ISummaryProvider
    {
        public IEnumerable<SummaryEntry> GetSummaries()
        {
            // An attribute takes precedence over an association. Only the text after the last '.'
            // is kept, so "Mod.Order.Total" gives "access of attribute 'Total'". With no dot,
            // LastIndexOf returns -1 and the whole name is kept. If both values are empty, the
            // result is just "access of ".
            yield return new SummaryEntry(typeof(MemberAccess), obj =>
            {
                var attr     = (string)obj.GetValue("Attribute");
                var assoc    = (string)obj.GetValue("Association");
                var descr = "access of ";
                if (!string.IsNullOrEmpty(attr))
                    descr += "attribute '" + attr.Substring(attr.LastIndexOf('.')+1) + "'";
                else if (!string.IsNullOrEmpty(assoc))
                    descr += "association '" + assoc + "'";
                return descr;
            });
            // Uses the same precedence and trimming, so "Mod.Order.Total" gives "change 'Total'",
            // and a change with neither value gives plain "change".
            yield return new SummaryEntry(typeof(ChangeActionItem), obj =>
            {
                var attr     = (string)obj.GetValue("Attribute");
                var assoc    = (string)obj.GetValue("Association");
                var descr = "change";
                if (!string.IsNullOrEmpty(attr))
                    descr += " '" + attr.Substring(attr.LastIndexOf('.') + 1) + "'";
                else if (!string.IsNullOrEmpty(assoc))
                    descr += " '" + assoc + "'";
                return descr;
            });
            // Nests the summary of the contained action. Without one, it falls back to the generic
            // text.
            yield return new SummaryEntry(typeof(ActionActivity), obj =>
            {
                var act = obj.GetObject("Action");
                if (act == null)
                    return "action activity";
                return act.GetSummary(true) + " activity";
            });
            // The stored language code is mapped to its description, for example "language
            // 'English'".
            yield return new SummaryEntry(typeof(Language), obj =>
            {
                return string.Format("language '{0}'", Language.FromCode((string)obj.GetValue("Code")).Description);
            });
        }
    }
}
