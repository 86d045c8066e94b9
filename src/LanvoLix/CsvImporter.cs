using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LanvoLix
{
    /// <summary>
    /// Reads the region CSV files named in csvFiles, in that order, into regions. SaveLoadManager
    /// reads regions in its own Awake, so this object must awake first.
    /// </summary>
    public class CsvImporter : MonoBehaviour
    {
        public List<string> csvFiles = new List<string>();
        public List<RegionData> regions = new List<RegionData>();

        public static CsvImporter main;

        private void Awake()
        {
            main = this;
            regions.Clear();
            foreach (string file in csvFiles)
            {
                regions.Add(LoadRegion(file));
            }
        }

        /// <summary>
        /// Same format as GSCSVImporter: a header row, then satellite,country,region on each row.
        /// The region is named by the region column; countries keep their order of first
        /// appearance and satellites their file order.
        /// </summary>
        private RegionData LoadRegion(string _fileName)
        {
            RegionData region = null;
            using (StreamReader streamReader = new StreamReader(new MemoryStream(Resources.Load<TextAsset>(_fileName).bytes), System.Text.Encoding.GetEncoding("iso-8859-1")))
            {
                // Skip the header row.
                streamReader.ReadLine();
                while (!streamReader.EndOfStream)
                {
                    string[] csvData = streamReader.ReadLine().Split(',');
                    if (region == null)
                        region = new RegionData(csvData[2]);

                    Country country = region.countries.Find(c => c.name == csvData[1]);
                    if (country == null)
                    {
                        country = new Country(csvData[1]);
                        region.countries.Add(country);
                    }
                    country.sattelites.Add(new Sattelite(csvData[0]));
                }
            }
            return region;
        }
    }
}
