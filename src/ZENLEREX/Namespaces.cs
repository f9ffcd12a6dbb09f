// The namespaces of the ZENLEREX layer that Rule/Enum.cs brings in. No type of the client lives in
// them; declaring them lets that file's using directives stand as written.
namespace ZENLEREX.Core
{
}

namespace ZENLEREX.Unit
{
}

namespace ZENLEREX.Scene
{
}

namespace ZENLEREX.Global
{
}

namespace ZENLEREX.Network
{
}
