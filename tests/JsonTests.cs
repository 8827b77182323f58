/*
 * Checks the SimpleJSON reader and writer in two ways. First, after coins are given, the store's
 * save file must read back with the expected fields and write back to the same text. Second,
 * escapes, unicode, nested objects and arrays must parse, and writing the result must turn numbers
 * and booleans into quoted strings. The written text must also stay the same when parsed and
 * written again.
 */
using System;
using System.IO;
using SimpleJSON;
using Xunit;

public class JsonTests
{
	[Fact]
	public void TheStoresSaveFileParsesAndWritesBackUnchanged()
	{
		Play.Start();
		Play.Store.GiveCoins(100);
		string saved = File.ReadAllText(Path.Combine(Play.Save, "store.json"));
		JSONNode node = JSON.Parse(saved);
		Assert.Equal("skater-store-1", node["Key"].Value);
		Assert.Equal(100, node["Currencies"]["coin"]["Stock"].AsFloat);
		JSONNode tickets = node["Tickets"];
		Assert.Equal(15, tickets.Count);
		Assert.Equal(1, tickets["S0"]["Quantity"].AsFloat);
		Assert.Equal(1, tickets["S1"]["Skater"].AsInt);
		Assert.False(tickets["S1"]["Equipped"].AsBool);
		Assert.Null(tickets["S9"]);
		// The save file is already in the writer's own layout, so parsing and writing it again
		// must give back every character.
		Assert.Equal(saved, node.ToString());
	}

	[Fact]
	public void EscapesAndNestedObjectsAndArraysParseAndWriteBack()
	{
		string text = @" { ""say"" : ""a \""quote\"", a \\ and\na line\tend"" , ""u"": ""\u00e9\u0041\/"",
			""list"": [ 1, [ true, { ""deep"": ""x"" } ], { }, [ ] ] } ";
		JSONNode node = JSON.Parse(text);
		Assert.Equal("a \"quote\", a \\ and\na line\tend", node["say"].Value);
		Assert.Equal("éA/", node["u"].Value);
		JSONNode list = node["list"];
		Assert.Equal(4, list.Count);
		Assert.Equal(1, list[0].AsInt);
		Assert.True(list[1][0].AsBool);
		Assert.Equal("x", list[1][1]["deep"].Value);
		Assert.IsType<JSONClass>(list[2]);
		Assert.Equal(0, list[3].Count);
		// Past the end: a placeholder that counts as null.
		Assert.IsType<JSONLazyCreator>(list[4]);
		Assert.True(list[4] == null);
		Assert.Null(node["missing"]);
		// In the written form 1 and true come out as the strings "1" and "true", and the empty
		// array keeps two spaces.
		string written = @"{""say"":""a \""quote\"", a \\ and\na line\tend"", ""u"":""éA/"", ""list"":[ ""1"", [ ""true"", {""deep"":""x""} ], {}, [  ] ]}";
		Assert.Equal(written, node.ToString());
		Assert.Equal(written, JSON.Parse(written).ToString());
		Assert.Null(JSON.Parse(" \n"));
		// Assert.Throws needs the exact type, so the parser must throw a plain Exception for an
		// object with no closing brace.
		Assert.Throws<Exception>(() => JSON.Parse(@"{""a"":""b"""));
	}
}
