// Files that do not import jalriNor reach the router as Legion.DoodleLegion.
global using Legion = jalriNor.Legion;
