using System.Runtime.CompilerServices;

// The tool that makes the embedded project templates (tools/MakeTemplates) and the tests use some internal members.
[assembly: InternalsVisibleTo("MakeTemplates")]
[assembly: InternalsVisibleTo("Modeler.Tests")]
