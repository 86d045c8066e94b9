/*
 * Models a region as an ordered list of countries, each owning its own satellites. Satellites are
 * numbered across the whole region as if the country lists were joined end to end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LanvoLix
{
    [System.Serializable]
    public class RegionData
    {
        public string name;
        public List<Country> countries = new List<Country>();

        public RegionData()
        {
        }

        public RegionData(string _name)
        {
            name = _name;
        }

        public int SatellitesCount()
        {
            int count = 0;
            foreach (Country country in countries)
                count += country.sattelites.Count;

            return count;
        }

        /// <summary>
        /// Adds the counts of earlier countries to the satellite's position inside its own country:
        /// with counts 3 and 2, item 1 of the second country gives 4. Matching is by reference,
        /// because Sattelite defines no Equals. A satellite that isn't found returns the total
        /// count, the same value SatellitesCount gives.
        /// </summary>
        public int GetSatteliteIndex(Sattelite _sattelite)
        {
            int index = 0;
            foreach (Country country in countries)
            {
                if (country.sattelites.Contains(_sattelite))
                    return index + country.sattelites.IndexOf(_sattelite);
                else
                    index += country.sattelites.Count;
            }
            return index;
        }
    }

    [System.Serializable]
    public class Sattelite
    {
        public string name;

        public Sattelite(string _name)
        {
            name = _name;
        }
    }

    [System.Serializable]
    public class Country
    {
        public string name;
        public List<Sattelite> sattelites = new List<Sattelite>();

        public Country(string _name)
        {
            name = _name;
            sattelites = new List<Sattelite>();
        }
    }
}
