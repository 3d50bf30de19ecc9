/*
 * Holds a text search: the text, the case and whole-word options, and the names of the enabled
 * find-text queries. CollectControls binds form controls to these values. PerformSearch runs each
 * enabled query and checks every text a query reports against the criteria, collecting the matches
 * into a FindResultSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Forms;
using Zenranix.Modeler.Utility.UIFramework.Specs.GridSpecs;

namespace Zenranix.Modeler.Common
{
	public class FindText
	{
		public FindText ()
		{
			Text = "";
			MatchCase = false;
			MatchWholeWord = false;
			// Every registered query starts enabled; this set replaces the one from the field
			// initializer.
			EnabledQueries = new HashSet<string>(
				Zenranix.Modeler.Plugins.PluginBase<FindTextQueryRegistry>.Instance.Queries.Select(q => q.Name));
		}

		public String Text { get; set; }
		public bool MatchCase { get; set; }
		public bool MatchWholeWord  { get; set; }
		public HashSet<String> EnabledQueries = new HashSet<String>();

		public void CollectControls (FormSpec form)
		{
			form.AddTextBox("Find what")
				.Get(() => Text).Set(v => Text = v);

			GroupBoxSpec options = form.AddGroupBox("Find options");

			options.AddCheckBox("Match case")
				.Get(() => MatchCase).Set(v => MatchCase = v);

			options.AddCheckBox("Match whole word")
				.Get(() => MatchWholeWord).Set(v => MatchWholeWord = v);

			GroupBoxSpec options2 = form.AddGroupBox("Look in");

			foreach (var queryPlugin in Zenranix.Modeler.Plugins.PluginBase<FindTextQueryRegistry>.Instance.Queries)
			{
				// A fresh local in each iteration, so each checkbox's lambdas refer to their own
				// query name.
				var queryName = queryPlugin.Name;
				options2.AddCheckBox(queryName)
					.Get(() => EnabledQueries.Contains(queryName))
						.Set(v => {
					         if (v)
						EnabledQueries.Add(queryName);
					         else EnabledQueries.Remove(queryName);
					});
			}
		}

		public FindResultSet PerformSearch ()
		{
			var results = new FindResultSet("Element", "Text");
			var resultsResults = results.Results;

			// Built once, so the lowercase needle is computed once per search instead of once per
			// text; Text must not be null here.
			var criteria = new Criteria(Text, MatchCase, MatchWholeWord);

			Action<IDocumentObject, string> processResult = (obj, text) => Match(resultsResults, obj.GetDocument(), obj, text, criteria);

			foreach (FindTextQuery q in Zenranix.Modeler.Plugins.PluginBase<FindTextQueryRegistry>.Instance.Queries)
				if (EnabledQueries == null || EnabledQueries.Count == 0 || EnabledQueries.Contains(q.Name)) 
					q.PerformQuery(processResult);

			return results;
		}
		
		#region internals

		private class Criteria
		{
			public string Text { get; private set; }

			public string TextLower { get; private set; }

			public bool MatchCase { get; private set; }

			public bool MatchWholeWord { get; private set; }

			public Criteria(string text, bool matchCase, bool matchWholeWord)
			{
				Text = text;
				TextLower = text.ToLowerInvariant();
				MatchCase = matchCase;
				MatchWholeWord = matchWholeWord;
			}
		}

		static void Match (ICollection<FindResult> results, IDocument document, IDocumentObject obj, string haystackOriginal, Criteria criteria)
		{
			string needle = criteria.Text;
			string haystack = haystackOriginal;
			// Both sides are compared lowercased, but the result still reports the original text.
			if (!criteria.MatchCase)
			{
				haystack = haystack.ToLowerInvariant();
				needle = criteria.TextLower;
			}

			// Whole word means the entire text must equal the needle: with case ignored, "name"
			// matches "Name" but not "Name1", while a plain search matches both.
			bool found = criteria.MatchWholeWord ? haystack == needle : haystack.Contains(needle);
			if (found) 
				results.Add(new FindResult(document, obj, Description.Type(obj.GetFocusObject()), haystackOriginal));
		}
		#endregion
	}
}
