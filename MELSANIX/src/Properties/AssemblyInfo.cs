using System.Runtime.CompilerServices;

// The detector and the calculator are internal; the tests call them as a feature would.
[assembly: InternalsVisibleTo("Tests")]
