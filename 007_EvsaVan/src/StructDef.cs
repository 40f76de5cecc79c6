using System.Windows;

namespace EvsaVan
{
    /// <summary>
    /// Declares no members, so instances carry no data or behaviour.
    /// </summary>
    class StructDef
    {
    }
}
