using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// The save tables: installed and loaded by the first start, read back from the save by the next one.
public class TablesTests
{
    readonly string dir;

    /// <summary>
    /// Each test gets a fresh engine and its own data folder.
    /// </summary>
    public TablesTests() { dir = Fresh.Engine(); }

    // Each table's dictionary on TxtToJsonObject, by table name (WeaponDictionary: Weapon).
    static Dictionary<string, Dictionary<string, JSONObject>> Tables()
    {
        // Every Dictionary<string, JSONObject> property counts as a table, so adding one changes
        // the expected count of 23.
        return typeof(TxtToJsonObject).GetProperties()
            .Where(p => p.PropertyType == typeof(Dictionary<string, JSONObject>))
            .ToDictionary(p => p.Name.Replace("Dictionary", ""), p => (Dictionary<string, JSONObject>)p.GetValue(ShopData.TJO));
    }

    static string Dump()
    {
        return string.Join("\n", Tables().OrderBy(t => t.Key)
            .Select(t => t.Key + ": " + string.Join(" ", t.Value.Select(r => r.Key + "=" + r.Value))));
    }

    // The base64 of the UTF-8 text, the two halves of each character's byte swapped.
    static string Encoded(string text)
    {
        // Each base64 character has its 4-bit halves swapped: 'A' (0x41) becomes 0x14.
        return new string(Convert.ToBase64String(Encoding.UTF8.GetBytes(text))
            .Select(c => (char)(((c & 0x0F) << 4) | (c >> 4))).ToArray());
    }

    [Fact]
    public void FirstStartInstallsEveryTableEncodedAndLoadsItsRowsByRealId()
    {
        Assert.NotNull(ShopData.Instance);
        Dictionary<string, Dictionary<string, JSONObject>> tables = Tables();
        Assert.Equal(23, tables.Count);
        foreach (var table in tables)
        {
            string text = File.ReadAllText(Path.Combine(EngineHost.ResourcesFolder, "TXTData", table.Key + ".txt"));
            Assert.Equal(Encoded(text), File.ReadAllText(Path.Combine(dir, table.Key)));
            string[] lines = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(lines.Length - 1, table.Value.Count);
            foreach (string line in lines.Skip(1))
            {
                string[] cells = line.Split('*');
                // Rows are keyed by their first cell, the real id.
                JSONObject row = table.Value[cells[0]];
                Assert.Equal(lines[0].Split('*'), row.keys);
                for (int i = 0; i < cells.Length; i++)
                    Assert.Equal(cells[i], row[i].str ?? row[i].n.ToString());
            }
        }
        JSONObject player = tables["Player"]["1"];
        Assert.Equal("Hunter", player.GetField("NickName").str);
        Assert.Null(player.GetField("Coin").str);
        Assert.Equal(2000, player.GetField("Coin").n);
        Assert.Equal("0.5", tables["Scene1Monster"]["1"].GetField("CoinDropPL").str);
    }

    [Fact]
    public void SecondStartLoadsTheSavedTablesWithTheChangedRows()
    {
        ShopData.Instance.SaveKilledEmeny(2);   // saves Player (KillCount) and Achievement (Firstblood, row 3)
        ShopData.Instance.BuyGun("2");
        ShopData.Instance.BuyGun("2");   // an owned gun bought again: its level goes up in PlayerGun
        string saved = Dump();
        Fresh.Engine();
        // Pointing the new engine at the old folder makes this the second start on the saved data.
        EngineHost.SetDataFolder(dir);
        File.Delete(Path.Combine(dir, "Tutorial"));   // a table that the save lacks (a later one) is installed again
        Assert.NotNull(ShopData.Instance);
        Assert.Equal(2, ShopData.Instance.GetKilledCount());
        Assert.Equal(1, ShopData.TJO.AchievementDictionary["3"].GetField("IsGotIt").n);
        // Every table, changed rows included, reloads exactly as it was saved.
        Assert.Equal(saved, Dump());
    }
}
