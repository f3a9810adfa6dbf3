// The part's files count on the implicit usings of the project they came from.
global using System;
global using System.Collections.Generic;
global using System.Linq;
