using System.Runtime.CompilerServices;

// The event providers are internal; the tests and the example host create them for the stand-in component.
[assembly: InternalsVisibleTo("Tests")]
[assembly: InternalsVisibleTo("examples")]
