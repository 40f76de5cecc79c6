using System.Runtime.CompilerServices;

// Talnono and StructVendor are internal; the Mono tests call them directly.
[assembly: InternalsVisibleTo("Tests")]
