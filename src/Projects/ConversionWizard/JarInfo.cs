/*
 * Reads an XML dependency report into a graph of jar objects and answers transitive dependency
 * queries. ParseInfos first creates one JarInfo per jar element, keyed by its name attribute. A
 * second pass links each jar to its direct dependencies, found in the OutgoingDependencies element
 * under the jar's first child. Dependencies then walks that graph recursively and collects each
 * reachable jar once.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects.ConversionWizard
{
	public class JarInfo
	{
		private readonly string name;
		private readonly IList<JarInfo> directDependencies = new List<JarInfo>();

		private JarInfo(String name)
		{
			this.name = name;
		}

		public String Name
		{
		    get { return name; }
		}

		private IList<JarInfo> DirectDependencies
		{
			get { return directDependencies; }
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Each read builds a new set of every jar reachable through direct dependencies; the jar
		/// itself is included only if a cycle leads back to it, so with A→B, B→C and C→A, A's set
		/// is {B, C, A}.
		/// </summary>
		public HashSet<JarInfo> Dependencies
		{
			get 
			{
				var dependencies = new HashSet<JarInfo>();
				AddDependencies(dependencies);
				return dependencies;
			}
		}

		private void AddDependencies(HashSet<JarInfo> dependencies)
		{
			foreach (var dependency in directDependencies)
			{
				// Recursing only when Add returns true means cycles and shared dependencies end
				// the walk instead of repeating it.
				if (dependencies.Add(dependency)) {
					dependency.AddDependencies(dependencies);
				}
			}	
		}

		public static IList<JarInfo> ParseInfos(string outputFile) {
			var document = new XmlDocument();
			document.XmlResolver = null;
            document.Load(outputFile);

            // Jar elements are expected as children of the first child of the document's second
            // top-level node.
            var dependencies = document.ChildNodes[1].FirstChild;
			IEnumerable<XmlNode> jars = dependencies.ChildNodes.Cast<XmlNode>();
            var jarList = jars.Select(n => new JarInfo(n.Attributes["name"].InnerXml)).ToList();
			// ToDictionary throws on a repeated name, so each jar name must appear once.
			Dictionary<String, JarInfo> jarDic = jarList.ToDictionary(j => j.Name, j => j);

			// Linking is a separate pass so that a dependency can name a jar listed later in the
			// file.
			foreach (var jarNode in jars) {
				XmlNode declared = jarNode.FirstChild;
				var outDeps = declared.ChildNodes.Cast<XmlNode>().First(n => n.Name == "OutgoingDependencies");
				var jarInfo = jarDic[jarNode.Attributes["name"].InnerXml];
				var dependencyNodes = outDeps.ChildNodes.Cast<XmlNode>();
				// A dependency whose text matches no listed jar name makes the dictionary lookup
				// throw.
				var infos = dependencyNodes.Select(n => jarDic[n.InnerXml]);
				jarInfo.DirectDependencies.AddRange(infos);
			}

			return jarList;
		}
	}
}
