using Zenranix.Modeler.Runtime;

// DEV > Core > Generate Core Runtime model classes (ModelGenerator) writes the runtime's model classes of this
// assembly into this source folder of the runtime checkout (mxruntime, the runtime project that Deploy for Eclipse
// (Debug) runs), in packages under this prefix, which holds only generated files (its report names any other file).
[assembly: JavaModelGeneration("mxruntime/src", "com.zenranix.model")]
