using System.Runtime.CompilerServices;

// The example program and the tests play Visual Studio: they drive the package and the add-in, most of them internal.
[assembly: InternalsVisibleTo("JallaRel.Example")]
[assembly: InternalsVisibleTo("JallaRel.Tests")]
