using System.Runtime.CompilerServices;

// The example program and the tests drive the designers, dialogs and transforms, most of them internal.
[assembly: InternalsVisibleTo("JallaRel.Example")]
[assembly: InternalsVisibleTo("JallaRel.Tests")]
