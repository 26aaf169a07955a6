// Przestrzenie nazw wskazywane tylko dyrektywami using.

namespace SolvoRo.Program.Enumeratory
{
}

namespace SolvoRo.WCF.Interface
{
}

namespace SolvoRo.WCF.Fundament
{
}

namespace SolvoRo.WCF.Serwis.RejestrOsob
{
}
