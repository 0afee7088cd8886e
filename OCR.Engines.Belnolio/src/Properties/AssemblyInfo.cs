// BelnolioSettings is internal; the tests check the command line it builds.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")]
