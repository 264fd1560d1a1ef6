/*
 * Checks that SimpleJSON's parser reads an escaped string, an array element and a nested object's
 * value back as text.
 */
using SimpleJSON;
using Xunit;

public class JsonTests
{
    [Fact]
    public void ParseReadsObjectsArraysStringsAndNumbers()
    {
        JSONNode node = JSON.Parse("{\"name\": \"Train \\\"A\\\"\", \"waves\": [3, 4.5], \"boss\": {\"hp\": 18}}");
        Assert.Equal("Train \"A\"", node["name"].Value);
        Assert.Equal("4.5", node["waves"][1].Value);
        Assert.Equal("18", node["boss"]["hp"].Value);
    }
}
