using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class InventoryTests : GameTest
{
    ITestOutputHelper o;
    public InventoryTests(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Debug_state()
    {
        ToGame();
        var axe = Find("stone_axe");
        o.WriteLine(axe.transform.position + " " + axe.activeSelf);
        Click("wood");
        Click("wood (1)");
        Click("stone_axe");
        var inv = Get<InventorySystem>("InventarioUI/Inventario");
        foreach (var s in inv.slots) o.WriteLine(s.name + " " + (s.item ? s.item.item_name + s.item.quantity : "-"));
        o.WriteLine(log.ToString());
    }
}
