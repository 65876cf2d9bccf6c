/*
 * Tests for the location data layer, run against a database rebuilt from the schema before each
 * test, since xUnit calls the constructor once per test. AddLocation is the shared way to make a
 * location row, and the medication and pump tests call it for their own "Main" location. The tests
 * cover several behaviours: which lists and lookups leave hidden locations out, the inventory
 * count rows a new location gets, changes made by update and delete, the links between providers
 * and locations, and finding a provider from an "abbreviation-name" string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DataConnectionBase;
using MySql.Data.MySqlClient;
using TalroLio;
using Xunit;

namespace Tests
{
    public class LocationTests
    {
        public LocationTests()
        {
            TestDatabase.Create();
        }

        /// <summary>
        /// Inserts a location through the data layer, every text empty but its name.
        /// </summary>
        public static long AddLocation(string name, bool hidden = false)
        {
            // Every public string field is set to "" by reflection first, so no string column
            // reaches Insert as null; only the name and the hidden flag are then set.
            AnesthLocation location = new AnesthLocation();
            foreach (var field in typeof(AnesthLocation).GetFields().Where(f => f.FieldType == typeof(string)))
            {
                field.SetValue(location, "");
            }
            location.LocationName = name;
            location.Hidden = hidden;
            // The returned key is used by callers as the location's LocationNum.
            return AnesthLocations.Insert(location);
        }

        [Fact]
        public void ListsLeaveHiddenLocationsOut()
        {
            long gamma = AddLocation("Gamma");
            long beta = AddLocation("Beta", true);
            long alpha = AddLocation("Alpha");
            // RefreshCache and GetLocationsTable both count the hidden Beta.
            Assert.Equal(3, AnesthLocations.RefreshCache().Rows.Count);
            Assert.Equal(3, AnesthLocations.GetLocationsTable().Rows.Count);
            // Refresh leaves Beta out and keeps insertion order, Gamma before Alpha, while
            // CreateObjects below returns all three sorted by name.
            Assert.Equal(new[] { "Gamma", "Alpha" }, AnesthLocations.Refresh().Select(l => l.LocationName));
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, AnesthLocations.CreateObjects().Select(l => l.LocationName));
            Assert.Equal(3, AnesthLocations.GetLocationCount());
            Assert.Equal("Alpha", AnesthLocations.GetLocationName(alpha));
            // A hidden location's name comes back as "".
            Assert.Equal("", AnesthLocations.GetLocationName(beta));
            Assert.Equal(gamma, AnesthLocations.GetLocationNumByLocationName("Gamma"));
            // A lookup by name gives 0 for the hidden Beta, whereas GetLocationNum on the next
            // line still finds it.
            Assert.Equal(0, AnesthLocations.GetLocationNumByLocationName("Beta"));
            Assert.Equal(beta, AnesthLocations.GetLocationNum("Beta"));
            Assert.Equal(beta, AnesthLocations.GetSupplierIDNum(beta));
            // Filling the cache from a one-row table replaces its contents, which is read back
            // from the private nested class's Listt field.
            AnesthLocations.FillCacheFromTable(DataCore.GetTable("SELECT * FROM anesthlocation WHERE LocationNum = @LocationNum", new MySqlParameter("@LocationNum", alpha)));
            object cache = typeof(AnesthLocations).GetNestedType("AnesthLocationsC", BindingFlags.NonPublic).GetField("Listt").GetValue(null);
            Assert.Equal(new[] { "Alpha" }, ((List<AnesthLocation>)cache).Select(l => l.LocationName));
        }

        [Fact]
        public void CreateObjectReturnsTheLocationAskedFor()
        {
            AddLocation("Alpha");
            long beta = AddLocation("Beta");
            Assert.Equal("Beta", AnesthLocations.CreateObject(beta).LocationName);
        }

        [Fact]
        public void GetAnesthLocationsReturnsThoseAskedForByName()
        {
            long gamma = AddLocation("Gamma");
            AddLocation("Beta");
            long alpha = AddLocation("Alpha");
            List<AnesthLocation> locations = AnesthLocations.GetAnesthLocations(new List<long> { gamma, alpha });
            Assert.Equal(new[] { "Alpha", "Gamma" }, locations.Select(l => l.LocationName));
        }

        [Fact]
        public void InsertSeedsEachMedicationsCountRowThenUpdateAndDeleteChangeTheLocation()
        {
            // The inventory rows exist before the location does, so Insert must copy each one into
            // a count row for the new location, keeping name, quantity and inhaled-agent flag, in
            // ItemNum order.
            DataCore.NonQ("INSERT INTO anesthmedsinventory (AnesthMedName, QtyOnHand, IsInhalAgent) VALUES ('Sevoflurane', '4', 1), ('Propofol', '9', 0)");
            long locationNum = AddLocation("Alpha");
            Assert.Equal(new[] { "Sevoflurane 4 1", "Propofol 9 0" }, DataCore.GetTable("SELECT AnesthMedName, QtyOnHand, IsInhalAgent FROM anesthmedsinventorycount WHERE LocationNum = @LocationNum ORDER BY ItemNum", new MySqlParameter("@LocationNum", locationNum))
                .Select().Select(r => r[0] + " " + r[1] + " " + r[2]));
            AnesthLocation location = AnesthLocations.CreateObject(locationNum);
            location.Phone = "555-0100";
            location.Hidden = true;
            AnesthLocations.Update(location);
            location = AnesthLocations.CreateObject(locationNum);
            Assert.Equal("555-0100", location.Phone);
            Assert.True(location.Hidden);
            // The compare-and-update writes a changed name, and a Hidden flag that alone changed.
            AnesthLocation renamed = location.Copy();
            renamed.LocationName = "Alpha 2";
            TestDatabase.UpdateFromOld("AnesthLocationCrud", renamed, location);
            AnesthLocation shown = renamed.Copy();
            shown.Hidden = false;
            TestDatabase.UpdateFromOld("AnesthLocationCrud", shown, renamed);
            location = AnesthLocations.CreateObject(locationNum);
            Assert.Equal("Alpha 2", location.LocationName);
            Assert.False(location.Hidden);
            AnesthLocations.Delete(locationNum);
            // After Delete, CreateObject gives null rather than an empty object.
            Assert.Null(AnesthLocations.CreateObject(locationNum));
        }

        [Fact]
        public void ProviderLinkAddedThenRemoved()
        {
            long alpha = AddLocation("Alpha");
            long beta = AddLocation("Beta");
            // Each call links a provider number to the location with that name.
            AnesthLocations.InsertLocation(7, "Alpha");
            AnesthLocations.InsertLocation(8, "Beta");
            Assert.True(AnesthLocations.IsProvider(7, alpha));
            Assert.False(AnesthLocations.IsProvider(7, beta));
            Assert.True(AnesthLocations.GetLocationNumFromProvTable(7, alpha));
            Assert.Equal(alpha, AnesthLocations.GetLocationNumFromProvTableLong(7, alpha));
            // GetProviderNum maps a location to its linked provider, and the long overload of
            // GetLocationNum maps back.
            Assert.Equal(8, AnesthLocations.GetProviderNum(beta));
            Assert.Equal(beta, AnesthLocations.GetLocationNum(8L));
            // Removing provider 7's link leaves provider 8's link to Beta in place.
            AnesthLocations.DeleteLocation(7, "Alpha");
            Assert.False(AnesthLocations.IsProvider(7, alpha));
            Assert.False(AnesthLocations.GetLocationNumFromProvTable(7, alpha));
            Assert.Equal(0, AnesthLocations.GetLocationNumFromProvTableLong(7, alpha));
            Assert.True(AnesthLocations.IsProvider(8, beta));
        }

        [Fact]
        public void ProviderIsFoundByTheAbbreviationBeforeTheName()
        {
            // 'O''B' is SQL for O'B, so one abbreviation holds a quote; AB and AB-CD overlap.
            DataCore.NonQ("INSERT INTO provider (ProvNum, Abbr) VALUES (1, 'AB-CD'), (2, 'AB'), (3, 'O''B')");
            // "AB-CD-Smith" gives provider 1, not the shorter AB, and "AB-Smith" gives 2, so the
            // whole part before the name is matched.
            Assert.Equal(1, AnesthLocations.GetAnesthProviderNum("AB-CD-Smith"));
            Assert.Equal(2, AnesthLocations.GetProvNum("AB-Smith"));
            Assert.Equal(0, AnesthLocations.GetAnesthProviderNum("XY-Jones"));
            // An abbreviation with a quote is found both with a name after it and on its own.
            Assert.Equal(3, AnesthLocations.GetAnesthProviderNum("O'B-Brien"));
            Assert.Equal(3, AnesthLocations.GetProvNum("O'B"));
        }
    }
}
