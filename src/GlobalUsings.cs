// The router is reached under two more names in the first commit: DorsaLor, and Legion.DoodleLegion from files
// that do not import jalriNor. Both point at the one router, jalriNor.Legion.DoodleLegion.
global using Legion = jalriNor.Legion;
global using DorsaLor = jalriNor.Legion.DoodleLegion;
