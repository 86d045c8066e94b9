/*
 * Builds a scene that holds one CsvImporter given two file keys, then checks that the importer
 * makes one region per file, in list order, each with enough countries and satellites.
 */
using System.Linq;
using LanvoLix;
using UnityEngine;
using Xunit;

public class CsvImporterTests : SceneTest
{
	[Fact]
	public void CsvImporterReadsEachFileIntoARegion()
	{
		CsvImporter importer = null;
		Engine.LoadScene(() =>
		{
			importer = new GameObject("importer").AddComponent<CsvImporter>();
			importer.csvFiles.AddRange(new[] { "stormthestratosphere", "europeanskies" });
		});
		Assert.Equal(new[] { "STORM THE STRATOSPHERE", "EUROPEAN SKIES" }, importer.regions.Select(r => r.name));
		var first = importer.regions[0];
		Assert.True(first.countries.Count >= 3);
		Assert.Contains(first.countries, c => c.sattelites.Count >= 11);
		// Satellite indexes run on across countries from zero: the first satellite of country 1
		// gets the index equal to the number of satellites in country 0.
		Assert.Equal(first.countries[0].sattelites.Count, first.GetSatteliteIndex(first.countries[1].sattelites[0]));
	}
}
