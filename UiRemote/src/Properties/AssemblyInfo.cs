using System.Runtime.CompilerServices;

// TL is internal; the Mono tests (tests/Tests.csproj) reach it.
[assembly: InternalsVisibleTo("Tests")]
