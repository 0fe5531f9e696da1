/*
 * Checks the bundled data and language tables three ways. It boots the whole game under a culture
 * that writes decimals with a comma and spot-checks loaded values. It splits each data file into
 * tab-separated rows to check column counts and integer and float columns. It looks every key of a
 * key listing up in the English section and in one other section. Files are read as text through
 * Res, from a Resources folder beside the test assembly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Etc.Classes.Lang;
using UnityEngine;
using Xunit;

public class DataTests
{
    static string Res(string name) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", name));

    // Global.Start reads every data and language table; any bad row throws there. The tables write
    // decimals with a dot, also on a phone whose locale writes them with a comma.
    [Fact]
    public void GlobalStartLoadsEveryTable()
    {
        var culture = CultureInfo.CurrentCulture;
        // A clone of the invariant culture with the two separators swapped, so under it "1.5" does
        // not read as one and a half.
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        (comma.NumberFormat.NumberDecimalSeparator, comma.NumberFormat.NumberGroupSeparator) = (",", ".");
        CultureInfo.CurrentCulture = comma;
        Global gl;
        // The finally puts the caller's culture back even when booting throws, so later tests do
        // not run under the comma culture.
        try { gl = Boot.Game().Item2; }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.Empty(Engine.Errors);
        Assert.Equal(-1.291648f, gl.City[403].location[0]);   // New York
        Assert.Equal("B707-120", gl.PlaneInfo[0].name);
        Assert.Equal("B737-600", gl.PlaneInfo[15].name);
        Assert.False(string.IsNullOrEmpty(gl.MessageContent[209]));
        Assert.False(string.IsNullOrEmpty(gl.AirportInfo[486].name));
    }

    // Each row as Global parses it: column count and numbers, with the row named on failure.
    [Theory]
    [InlineData("Data/city.txt", 487, 14, "i.ffi..ifffiii")]
    [InlineData("Data/airport_level.txt", 487, 2, ".i")]
    [InlineData("Data/country.txt", 165, 2, ".i")]
    [InlineData("Data/airplane.txt", 155, 23, ".iiiiiiifiiiiffffiiiiii")]
    public void DataRowsParse(string file, int rows, int columns, string kinds)
    {
        // Splitting on '\n' leaves one empty element after the final newline: city.txt with 487
        // rows gives 488 elements, the last of them "".
        string[] lines = Res(file).Split('\n');
        Assert.Equal("", lines[^1]);
        Assert.Equal(rows, lines.Length - 1);
        var bad = new List<string>();
        for (int r = 0; r < rows; r++)
        {
            string[] f = lines[r].Split('\t');
            if (f.Length < columns) { bad.Add($"{file} row {r}: {f.Length} columns"); continue; }
            // In kinds, 'i' must parse as int and 'f' as float, and any other character is not
            // checked; "i.ff" means an integer, free text, then two floats.
            for (int c = 0; c < columns && c < kinds.Length; c++)
                if (kinds[c] == 'i' && !int.TryParse(f[c], out _) || kinds[c] == 'f' && !float.TryParse(f[c], out _))
                    bad.Add($"{file} row {r} column {c}: '{f[c]}'");
        }
        Assert.Empty(bad);
    }

    // Every key the scripts read is in the English tables; other languages fall back to English.
    [Fact]
    public void EnglishTablesHoldEveryKey()
    {
        var missing = new List<string>();
        foreach (string line in Res("../lang-keys.txt").Split('\n').Where(l => l.Contains("]: ")))
        {
            string table = line.Substring(0, line.IndexOf(' '));
            string file = table.Substring(0, table.LastIndexOf('/'));
            string section = table.Substring(file.Length + 1).Replace("<L>", "0");
            var lang = new Lang(file, section);
            var other = new Lang(file, section.Replace("_0", "_3"));
            // A key counts as missing in two cases. The English lookup returns the key itself and
            // the file has no literal "key=key" line. Or the section with "_0" turned into "_3"
            // returns a different string than English.
            foreach (string key in line.Substring(line.IndexOf("]: ") + 3).Split(' ').SelectMany(Expand))
                if (lang.getString(key) == key && !Res(file + ".txt").Contains("\n" + key + "=" + key + "\n")
                    || other.getString(key) != lang.getString(key))
                    missing.Add(section + "/" + key);
        }
        Assert.Empty(missing);
    }

    static IEnumerable<string> Expand(string key)
    {
        Match m = Regex.Match(key, @"\{(\d+)\.\.(\d+)\}|\{([\d,]+)\}");
        if (!m.Success) return new[] { key };
        // Only the first brace group is expanded, with both ends of a range included: "a{2..4}b"
        // gives a2b, a3b and a4b, and "a{1,5}" gives a1 and a5.
        IEnumerable<int> n = m.Groups[3].Success ? m.Groups[3].Value.Split(',').Select(int.Parse)
            : Enumerable.Range(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) - int.Parse(m.Groups[1].Value) + 1);
        return n.Select(i => key.Substring(0, m.Index) + i + key.Substring(m.Index + m.Length));
    }
}
