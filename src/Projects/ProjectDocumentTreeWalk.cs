/*
 * Breadth-first walk over project documents. The caller creates it with a handler, queues start
 * documents through AddWorkItem, and calls DoWork. The handler may call AddWorkItem for documents
 * it reaches, and each document is handled at most once. Every queued item carries a copy of the
 * trace (the chain of steps that led to it), which CurrentTrace exposes while that document is
 * being handled.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects
{
	public class ProjectDocumentTreeWalk
	{
		private readonly Action<IDocument, ProjectDocumentTreeWalk> handleDocument;
		private readonly Queue<WorkItem> work = new Queue<WorkItem>();
		private readonly HashSet<IDocument> visitedDocuments = new HashSet<IDocument>();
		private ApplicationTrace currentTrace = new ApplicationTrace();

		public ProjectDocumentTreeWalk(Action<IDocument, ProjectDocumentTreeWalk> handleDocument)
		{
			this.handleDocument = handleDocument;
		}

        private void AddStep(string text)
        {
            currentTrace.AddStep(text);
        }

        private void RemoveStep()
        {
            currentTrace.RemoveStep();
        }

        public string CurrentTrace
		{
			get { return currentTrace.ToString(); }
		}

        private void AddStep(IDocumentObject obj)
        {
			currentTrace.AddStep(Zenranix.Modeler.Utility.Description.TypeAndName(obj));
		}

		public void DoWork()
		{
			while (work.Count > 0)
			{
				var item = work.Dequeue();
				// HashSet.Add returns false for a document already handled, so later queue entries
				// for it are skipped; duplicates are dropped when dequeued, not when queued.
				if (visitedDocuments.Add(item.Document))
				{
					// The item's saved trace is restored and the document is added to it. For
					// example, A queued with "start" and then B queued with "calls" from A's
					// handler gives B the trace [start, A, calls], which reads [start, A, calls,
					// B] while B's handler runs.
					currentTrace = item.Trace.Duplicate();
					AddStep(item.Document);
					handleDocument(item.Document, this);
					RemoveStep();
				}
			}
		}

        public void AddWorkItem(IDocument document, string traceText)
		{
			AddStep(traceText);
			// Stores a copy so that the steps added and removed afterwards do not change the trace
			// kept with the item.
			work.Enqueue(new WorkItem(document, currentTrace.Duplicate()));
			RemoveStep();

		}

		/// <summary>
		/// Pairs a queued document with the trace as it stood when the document was queued.
		/// </summary>
		private class WorkItem
		{
			public IDocument Document { get; private set; }
			public ApplicationTrace Trace { get; private set; }

			public WorkItem(IDocument document, ApplicationTrace trace)
			{
				Document = document;
				Trace = trace;
			}

			public override string ToString()
			{
				return string.Format("{0}: {1}", Document.TypeAndName(), Trace);
			}
		}
	}
}
