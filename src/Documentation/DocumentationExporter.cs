/*
 * Writes a project's user modules to one output file by rendering Nustache templates over a tree
 * of anonymous objects: project, then modules, then each module's domain model, entities,
 * microflows and rules. Run swaps Nustache's global HTML encoder for HtmlEncode and restores the
 * previous one in a finally block. HtmlEncode calls back into that saved encoder, so the swap must
 * happen before rendering. Each list is paired with a Has* flag. Partial templates are resolved by
 * name from a dictionary built in Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.MicroFlows;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Storage;
using Zenranix.Modeler.Utility;
using Nustache.Core;
using Template = Nustache.Core.Template;
using Description = Zenranix.Modeler.Utility.Description;

namespace Zenranix.Modeler.Documentation
{
    public class DocumentationExporter
    {
        private readonly IProject project;
        private readonly string filePath;
        /// <summary>
        /// Encoder that was installed before Run replaced it; HtmlEncode delegates each line to it,
        /// and Run puts it back afterwards.
        /// </summary>
        private Encoders.HtmlEncoder oldHtmlEncoder;

        public DocumentationExporter(IProject project, string filePath)
        {
            this.project = project;
            this.filePath = filePath;
        }

        public void Run()
        {
            this.oldHtmlEncoder = Nustache.Core.Encoders.HtmlEncode;
            // The encoder is a static global, so any other Nustache rendering during Run also uses
            // this encoder.
            Nustache.Core.Encoders.HtmlEncode = HtmlEncode;

            try
            {
                var templates = new Dictionary<string, Template>
                {
                    { "DomainModel", CreateTemplate("DomainModel", Templates.DomainModel) },
                    { "Microflows", CreateTemplate("Microflows", Templates.Microflows) },
                    { "Microflow", CreateTemplate("Microflow", Templates.Microflow) },
                };
    
                // Passing false overwrites an existing file instead of appending to it.
                using (var writer = new StreamWriter(filePath, false))
                {
                    // Partials are looked up with the dictionary indexer, so a partial name that
                    // is not one of the three keys throws KeyNotFoundException.
                    CreateTemplate("Main", Templates.Main).Render(
                        BuildProjectData(),
                        writer,
                        name => templates[name]);
                }
            }
            finally
            {
                // Restores the encoder even if rendering or opening the file throws.
                Encoders.HtmlEncode = this.oldHtmlEncoder;
            }
        }

        private string HtmlEncode(string text)
        {
            // "\r\n" is listed before "\n" so Windows line endings split cleanly: "a\r\nb" gives
            // ["a", "b"]. A lone "\r" is not a separator. Each line is encoded separately and
            // joined with "<br/>", so the break tags themselves are never escaped.
            var lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            return lines
                .Select(line => this.oldHtmlEncoder(line))
                .Separated("<br/>");
        }

        private static Template CreateTemplate(string name, string templateText)
        {
            var template = new Template(name);
            template.Load(new StringReader(templateText));
            return template;
        }

        private object BuildProjectData()
        {
            return new
            {
                ProjectName = project.Name,
                Modules = project.UserModules.Select(BuildModuleData),
            };
        }

        private static object BuildModuleData(IModule module)
        {
            // Both lists are materialized so that Any and the later Select work on the same sorted
            // snapshot.
            var microflows = module.GetDocuments<Microflow>()
                .OrderBy(m => m.Name).ToList();
            var rules = module.GetDocuments<Rule>()
                .OrderBy(r => r.Name).ToList();

            return new
            {
                ModuleID = module.ID,
                ModuleName = module.Name,
                DomainModel = BuildDomainModelData(module.DomainModel),

                HasMicroflows = microflows.Any(),
                Microflows = new
                {
                    ID = GuidUtil.Create(module.ID, "Microflows"),
                    IDPrefix = Description.Type(typeof(Microflow)),
                    MicroflowList = microflows.Select(BuildMicroflowData),
                },
                
                HasRules = rules.Any(),
                Rules = new
                {
                    ID = GuidUtil.Create(module.ID, "Rules"),
                    IDPrefix = Description.Type(typeof(Rule)),
                    MicroflowList = rules.Select(BuildMicroflowData),
                },
            };
        }

        private static object BuildDomainModelData(IDomainModel domainModel)
        {
            return new
            {
                ID = domainModel.ID,
                Documentation = domainModel.Documentation,
                HasEntities = domainModel.Entities.Any(),
                Entities = domainModel.Entities
                    .OrderBy(e => e.Name)
                    .Select(BuildEntityData)
            };
        }

        private static object BuildEntityData(IEntity e)
        {
            var attributes = e.Attributes.ToList();
            // Only Reference and ReferenceSet associations in the Normal direction are listed.
            var associations = e.GetAssociations(
                false,
                AssociationDirection.Normal,
                AssociationType.Reference | AssociationType.ReferenceSet,
                false);
            
            return new
            {
                ID = e.ID,
                Name = e.Name,
                ParentID = e.GeneralizationBase.GeneralizationId + string.Empty,
                Documentation = e.Documentation,

                HasAttributes = attributes.Any(),
                Attributes = attributes.Select(a => new
                {
                    Name = a.Name,
                    Type = a.GridType,
                    Default = (a.Value as StoredValue).Apply(sv => sv.DefaultValue),
                    Documentation = a.Documentation,
                }),

                HasAssociations = associations.Any(),
                Associations = associations.OrderBy(a => a.Name).Select(a => new
                {
                    Name = a.Name,
                    Parent = a.OtherSideIdentifier(e),
                    Multiplicity = GetMultiplicity(a),
                    Documentation = a.Documentation,
                })
            };
        }

        /// <summary>
        /// A ReferenceSet is reported as many-to-many whatever its owner. Otherwise, Default
        /// ownership means one-to-many and any other owner means one-to-one.
        /// </summary>
        private static string GetMultiplicity(IAssociation association)
        {
            if (association.Type == AssociationType.ReferenceSet)
                return "Many-to-many";
            if (association.Owner == AssociationOwner.Default)
                return "One-to-many";
            return "One-to-one";
        }

        private static object BuildMicroflowData(MicroflowBase microflow)
        {
            // Parameters are listed alphabetically rather than in declaration order.
            var parameters = microflow.GetParameters().OrderBy(p => p.Name).ToList();

            return new
            {
                ID = microflow.ID,
                Name = microflow.Name,
                IDPrefix = Description.Type(microflow),
                Typename = Description.Type(microflow, true),
                Documentation = microflow.Documentation,
                
                HasParameters = parameters.Any(),
                Parameters = parameters.Select(p => new
                {
                    Name = p.Name,
                    Type = p.Type,
                    Documentation = p.Documentation,
                }),

                ReturnType = microflow.ReturnType,
            };
        }
    }
}
