/*
 * Extension methods that list the documents under a folder recursively, optionally skipping
 * excluded ones, plus a project-wide listing across modules. Every folder overload ends in the
 * predicate overload, which filters the depth-first flattening built by GetDocumentsInner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects
{
    public static class FolderUtil
    {
        /// <summary>
        /// Retrieves all visible documents (i.e. excluding documents in excluded modules or folders)
        /// </summary>
        public static IEnumerable<TDocument> GetVisibleDocuments<TDocument>(this IHasContext context)
            where TDocument : INamedDocument
        {
            var project = context.GetProject();
            // Passes false to each module, so excluded documents are left out.
            return project.AllModules.SelectMany(module => module.GetDocuments<TDocument>(false));
        }

        public static IEnumerable<INamedDocument> GetDocuments(this IFolder folder)
        {
            // Takes the default includeExcludedDocuments of false, so excluded documents are
            // omitted.
            return folder.GetDocuments(d => true);
        }

        public static IEnumerable<TDocument> GetDocuments<TDocument>(this IFolder folder, bool includeExcludedDocuments = false) where TDocument : INamedDocument
        {
            // The cast cannot fail because the predicate already admitted only TDocument
            // instances.
            return folder.GetDocuments(d => d is TDocument, includeExcludedDocuments).Select(d => (TDocument)d);
        }

        public static IEnumerable<TDocument> GetDocuments<TDocument>(this IFolder folder, Predicate<TDocument> predicate, bool includeExcludedDocuments = false) where TDocument : INamedDocument
        {
            predicate.ArgumentNotNull("predicate");
            // The caller's predicate runs only after the type check, so it never sees a document
            // of another type.
            return folder.GetDocuments(d => d is TDocument && predicate((TDocument)d), includeExcludedDocuments).OfType<TDocument>();
        }

        public static IEnumerable<INamedDocument> GetDocuments(this IFolder folder, Func<INamedDocument, bool> predicate, bool includeExcludedDocuments = false)
        {
            predicate.ArgumentNotNull("predicate");
            // When excluded documents are included, the caller's predicate is used unchanged.
            // Otherwise a document passes only if its Excluded flag, read through NamedDocument
            // with false as the fallback, is unset and the predicate holds.
            return folder.GetDocumentsInner().Where(includeExcludedDocuments ? predicate : (INamedDocument d) => !(d as NamedDocument).Apply(nd => nd.Excluded, false) && predicate(d));
        }

        private static IEnumerable<INamedDocument> GetDocumentsInner(this IFolder folder)
        {
            // The folder's own documents come first, then each subfolder's contents recursively,
            // all evaluated lazily. No exclusion is checked here; only the per-document flag is
            // checked later.
            var subDocuments = folder.Folders.SelectMany(f => f.GetDocumentsInner());
            return folder.DocumentsIncludingExcluded.Concat(subDocuments);
        }
    }
}
