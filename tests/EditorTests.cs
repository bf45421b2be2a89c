/*
 * Round-trips the spreadsheet importer through menu commands. Each test first calls NewRoot, which
 * points GALLEDOR_ROOT, and through it Application.dataPath, at a fresh temporary folder. Sheet
 * then writes minimal .xlsx packages under that root, and Host.Menu runs an importer by its menu
 * path. The tests then check the generated assets, the console text, the folder tree or the INI
 * reader's answers. Json turns the seven loaded config tables into one string, so whole tables can
 * be compared at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class EditorTests
{
    /// <summary>
    /// Relationship namespace shared by the package, workbook and worksheet relationship types
    /// below.
    /// </summary>
    const string Rels = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

    /// <summary>Writes a one-sheet .xlsx: a header row, then the rows (null is a blank cell).</summary>
    static void Sheet(string root, string name, IEnumerable<object[]> rows)
    {
        string path = Path.Combine(root, "Assets/Editor/ConfigSources", name + ".xlsx");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        StringBuilder data = new StringBuilder();
        int r = 0;
        // The header row is as wide as the widest data row, so data starts at sheet row 2;
        // rows.Max throws on an empty sequence, so at least one data row is needed.
        object[] header = Enumerable.Repeat("header", rows.Max(row => row.Length)).ToArray();
        foreach (object[] row in new[] { header }.Concat(rows))
        {
            data.Append("<row r=\"" + ++r + "\">");
            for (int c = 0; c < row.Length; c++)
            {
                // Column letters come from 'A' plus the index, which only covers 26 columns; the
                // widest table here, Disease, has 22.
                string at = (char)('A' + c) + r.ToString();
                // Strings become escaped inline-string cells, so no shared-strings part is needed;
                // other values are written as integers, and a null writes no cell at all, leaving
                // a gap in that row.
                if (row[c] is string text)
                    data.Append("<c r=\"" + at + "\" t=\"inlineStr\"><is><t>" + SecurityElement.Escape(text) + "</t></is></c>");
                else if (row[c] != null)
                    data.Append("<c r=\"" + at + "\"><v>" + Convert.ToInt32(row[c]) + "</v></c>");
            }
            data.Append("</row>");
        }
        // ZipFile.Open in Create mode fails when the file already exists, so a second Sheet call
        // for the same table, as in the refill test, needs the old workbook removed first.
        File.Delete(path);
        using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
        {
            // Minimal package: content types, the root relationship to the workbook, a workbook
            // listing one sheet under rId1, that sheet's relationship, and the sheet data.
            Part(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
            Part(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + Rels + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
            Part(zip, "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + Rels + "\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
            Part(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + Rels + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
            Part(zip, "xl/worksheets/sheet1.xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>" + data + "</sheetData></worksheet>");
        }
    }

    static void Part(ZipArchive zip, string name, string xml)
    {
        // Disposing the writer closes the entry stream, which must happen before the next entry is
        // created in a Create-mode archive.
        using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open()))
            writer.Write(xml);
    }

    static string NewRoot()
    {
        string root = Path.Combine(Path.GetTempPath(), "galledor-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(root);
        // The variable is process-wide and is never reset, so each test sets its own root before
        // anything reads Application.dataPath.
        Environment.SetEnvironmentVariable("GALLEDOR_ROOT", root);
        return root;
    }

    static string Json(ConfigFileManager c)
    {
        object[] all = { c.patientConfig, c.patientUnlockConfig, c.diseaseConfig, c.diseaseCheckConfig, c.magicConfig, c.dialogConfig, c.levelUpConfig };
        // IncludeFields makes public fields count as well as properties, so equal strings mean
        // equal values in every such member.
        return JsonSerializer.Serialize(all, new JsonSerializerOptions { IncludeFields = true });
    }

    [Fact]
    public void SetupAllTurnsTheSevenSpreadsheetsIntoTheAssetsTheGamePlaysWith()
    {
        // The first boot loads the shipped assets, which supply both the spreadsheet rows and the
        // expected JSON.
        Play.Boot("Main");
        ConfigFileManager c = ConfigFileManager.instance;
        string shipped = Json(c);
        string root = NewRoot();
        // One column per listed member, in that order; enum members are cast to int so Sheet
        // writes them as numbers.
        Sheet(root, "Patient", c.patientConfig.patientConfigs.Select(p => new object[] { p.patientId, (int)p.patientStatus, p.patientName, p.comeWeight, p.richness, p.magicPower, p.dialogStartID, p.dialogFinishID_Heal, p.dialogFinishID_Curse, p.dialogFinishID_Fail, p.imageName, p.animHealName, p.animCurseName }));
        Sheet(root, "PatientUnlock", c.patientUnlockConfig.patientUnlockConfigs.Select(u => new object[] { u.patientID, u.prePatientID, u.prePaientStats }));
        Sheet(root, "Disease", c.diseaseConfig.diseaseConfigs.Select(d => new object[] { d.diseaseID, d.diseaseName, d.patientStats, d.group, d.xHeal_Down, d.xHeal_Up, d.xCurse_Down, d.xCurse_Up, d.yHeal_Down, d.yHeal_Up, d.yCurse_Down, d.yCurse_Up, d.zHeal_Down, d.zHeal_Up, d.zCurse_Down, d.zCurse_Up, d.dialogueID, d.healGold, d.curseGold, d.healExp, d.curseExp, d.failExp }));
        Sheet(root, "DiseaseCheck", c.diseaseCheckConfig.diseaseCheckConfigs.Select(d => new object[] { d.diseaseID, d.Tool1, d.Tool2, d.Tool3, d.Tool4 }));
        Sheet(root, "Magic", c.magicConfig.magicConfigs.Select(m => new object[] { m.magicID, m.magicName, m.unlockLevel, m.xChange, m.yChange, m.zChange, m.decription }));
        Sheet(root, "Dialogue", c.dialogConfig.dialogueConfigs.Select(d => new object[] { d.dialogueID, d.dialogue }));
        Sheet(root, "Levelup", c.levelUpConfig.levelupConfigs.Select(l => new object[] { l.level, l.needEXP }));

        Host.Menu("GJ16/Setup ALL");
        // One command imports all seven sheets, and the count checks that each one produced a file
        // ending in Config.asset.
        Assert.Equal(7, Directory.GetFiles(Path.Combine(root, "Assets/GJ16/Resources/Config"), "*Config.asset").Length);
        // Booting with the temporary root and comparing JSON checks that the rebuilt assets match
        // the shipped ones exactly.
        Play.Boot("Main", root);
        Host.Wait(0.1f);
        Assert.Equal(shipped, Json(ConfigFileManager.instance));
        Assert.Equal(ConfigFileManager.instance.GetDialogueInfo(Patient.instance.dialogueStartId).dialogue, Play.Text("PatientSays"));
    }

    [Fact]
    public void AnExistingAssetIsClearedAndRefilledUpToTheFirstBlankRow()
    {
        string root = NewRoot();
        Sheet(root, "Levelup", new[] { new object[] { 1, 10 }, new object[] { 2, 20 } });
        Host.Menu("GJ16/Setup LevelUp Config Excel -> Asset");
        // The second import reuses the same asset; the blank id in the second data row stops
        // reading, so (3, 70) is never read and the old (2, 20) must be gone too, leaving only (1,
        // 50).
        Sheet(root, "Levelup", new[] { new object[] { 1, 50 }, new object[] { null, 7 }, new object[] { 3, 70 } });
        Host.Menu("GJ16/Setup LevelUp Config Excel -> Asset");
        List<LevelupInfo> levels = Resources.Load<ConfigData_Levelup_Dummy>("Config/LevelupConfig").levelupConfigs;
        Assert.Equal(new[] { (1, 50) }, levels.Select(l => (l.level, l.needEXP)));
    }

    [Fact]
    public void AMissingSourceLogsTheAbortAndWritesNothing()
    {
        string root = NewRoot();
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Debug.Log writes to the console, so redirecting it captures the messages; the finally
        // block restores the console so a failing command cannot leave later tests writing into
        // this buffer.
        Console.SetOut(log);
        try
        {
            Host.Menu("GJ16/Setup Magic Config Excel -> Asset");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Magic.xlsx not exists!", log.ToString());
        Assert.Contains("Process abort ! ", log.ToString());
        // With no source, the command must stop before it creates any output folder.
        Assert.False(Directory.Exists(Path.Combine(root, "Assets/GJ16")));
    }

    [Fact]
    public void IniReaderFindsAKeyInItsOwnSectionOnly()
    {
        string root = NewRoot();
        string file = Path.Combine(root, "Assets/Editor Default Resources/ConfigFiles/EntityConfig.txt");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // Both sections hold hp, and mana exists only under Boss, so each answer depends on the
        // section that is asked for.
        File.WriteAllText(file, "[Unit]\nhp=10\nspeed=3\n[Boss]\nhp=99\nmana=5");
        Assert.Equal("10", IniFileReader.ReadContent(IniFileReader.ConfigDataType.EntityConfig, "Unit", "hp"));
        Assert.Equal("5", IniFileReader.ReadContent(IniFileReader.ConfigDataType.EntityConfig, "Boss", "mana"));
        Assert.Null(IniFileReader.ReadContent(IniFileReader.ConfigDataType.EntityConfig, "Unit", "mana"));
        Assert.Null(IniFileReader.ReadContent(IniFileReader.ConfigDataType.EntityConfig, "Ghost", "hp"));
        // The PieceConfig file does not exist yet at this point, so this lookup must also give
        // null.
        Assert.Null(IniFileReader.ReadContent(IniFileReader.ConfigDataType.PieceConfig, "Unit", "hp"));
        // CRLF line ends and a key maxhp, listed before hp, check that lines split correctly and
        // that keys match whole, not in part.
        File.WriteAllText(file.Replace("Entity", "Piece"), "[Unit]\r\nmaxhp=50\r\nhp=10\r\n");
        Assert.Equal("10", IniFileReader.ReadContent(IniFileReader.ConfigDataType.PieceConfig, "Unit", "hp"));
    }
}
