/*
 * Checks the file-backed CSV repositories and the default content manager against files in a
 * temporary directory for each test. xUnit creates a new instance for every test, so the
 * constructor makes a unique folder and Dispose deletes it with everything inside. AssertRoundTrip
 * is shared by the single-table tests. It writes a CSV, loads it, compares each record's
 * serialization with the input lines, removes one key and adds one record, saves, reloads, and
 * compares the keys and serialized records. Other tests cover world map cell files, missing files,
 * and loading a whole Data folder through DefaultRawContentManager.
 */
using RawResources.Manager;
using RawResources.Models;
using RawResources.Repository;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Metroid.Tests.RawResources
{
    public class RawResourcesTests : IDisposable
    {
        private readonly string directory;

        public RawResourcesTests()
        {
            // The Guid keeps concurrent runs apart, and the trailing separator lets file names be
            // appended directly, as in directory + "in.csv".
            directory = Path.Combine(Path.GetTempPath(), "rawresources-" + Guid.NewGuid()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(directory);
        }

        public void Dispose()
        {
            // The recursive delete also removes subfolders such as the Data folder built by the
            // last test.
            Directory.Delete(directory, true);
        }

        // Writes csv, loads it, removes removedKey, adds added, saves, loads the saved file and compares.
        // The data lines of csv must be exactly what toCsv writes for them.
        private void AssertRoundTrip<T>(string csv, Func<string, IRawContentRepository<T>> open, Func<T, string> toCsv, int removedKey, T added)
            where T : class
        {
            // Splitting on '\n' and dropping empty entries discards the trailing newline, and
            // Skip(1) drops the header, leaving one expected line per record.
            string[] lines = csv.Split('\n', StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
            File.WriteAllText(directory + "in.csv", csv);

            IRawContentRepository<T> repository = open(directory + "in.csv");
            // The records must come back in file order, each serializing exactly to its input
            // line.
            Assert.Equal(lines, repository.GetListOfContent().Select(toCsv));

            repository.RemoveContent(removedKey);
            repository.AddContent(added);
            // Removing one record and adding one leaves the count unchanged, and the added record
            // must receive the last key as the very same instance.
            Assert.Equal(lines.Length, repository.GetKeys().Count);
            Assert.Same(added, repository.GetContent(repository.GetKeys().Last()));

            repository.Save(directory + "out.csv");
            IRawContentRepository<T> reloaded = open(directory + "out.csv");
            // Comparing the keys after reload proves that the saved file keeps the keys, including
            // the one assigned to the added record.
            Assert.Equal(repository.GetKeys(), reloaded.GetKeys());
            Assert.Equal(repository.GetListOfContent().Select(toCsv), reloaded.GetListOfContent().Select(toCsv));
        }

        [Fact]
        public void RawContentRepositoryRoundTrips()
        {
            // The added RawResource has no key set, so the repository must assign one.
            AssertRoundTrip("Key,FilePath\n0,textures\\tiles\\tileset\n1,textures\\enemies\\zoomer\n",
                file => new FileRawContentRepository(file), r => r.ToCsvString(), 0, new RawResource() { FilePath = "songs\\brinstar" });
            Assert.Equal("Key,FilePath", File.ReadLines(directory + "out.csv").First());
        }

        [Fact]
        public void TileSetRepositoryRoundTrips()
        {
            // Covers an empty animation field and a pipe-separated list "1|2|3"; the added record
            // carries the list {4, 5}.
            AssertRoundTrip(TileSetDefinition.GetCsvTitle() + "\n0,0,0,0,16,16,False,\n1,0,16,0,16,16,True,1|2|3\n",
                file => new FileTileSetRepository(file), t => t.ToCsvString(), 0,
                new TileSetDefinition() { TextureKey = 2, X = 32, Width = 16, Height = 16, AnimationSequence = new List<int>() { 4, 5 } });
        }

        [Fact]
        public void PlayerRepositoryRoundTrips()
        {
            AssertRoundTrip(PlayerDefinition.GetCsvTitle() + "\n0,1,2,300,400,99\n",
                file => new FilePlayerRepository(file), p => p.ToCsvString(), 0,
                new PlayerDefinition() { StartPosition = new WorldPosition() { WorldMapKey = 1, WorldCellX = 3, PositionY = 50 }, Health = 199 });
        }

        [Fact]
        public void DestructableBlockRepositoryRoundTrips()
        {
            // Covers empty trailing fields and values containing commas and quotes, which must
            // survive save and reload so the reloaded record serializes identically.
            AssertRoundTrip(DestructableBlockDefinition.GetCsvTitle() + "\n0,Bomb Block,3,4,MajorExplosion,,\n1,Missile Block,5,6,Missile,bossDead,blockGone\n",
                file => new FileDestructableBlockRepository(file), b => b.ToCsvString(), 0,
                new DestructableBlockDefinition() { Name = "Super Bomb Block, large", TileSetKey = 7, DamageType = DamageType.SuperBomb, OnlyShowIfVariableIsFalse = "\"a,b\"" });
        }

        [Fact]
        public void EnemyRepositoryRoundTrips()
        {
            // The file keeps a decimal point whatever the current culture's separator.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so values such as 0.5 and 2.5 check
            // that the file format does not follow the culture; the finally block restores the
            // culture even when an assertion fails.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                AssertRoundTrip(EnemyDefinition.GetCsvTitle()
                        + "\n0,Zoomer,1,2,CounterClockWiseCrawling,True,10,5,,,True,True,False,False,False,False,,0,0.5"
                        + "\n1,Ridley,3,4,Flying,False,500,20,ridleyDead,ridleyDead,False,False,False,True,True,True,0,2,1\n",
                    file => new FileEnemyRepository(file), e => e.ToCsvString(), 0,
                    new EnemyDefinition() { Name = "Rio, red", MotionType = EnemyMotionType.Seeker, Health = 30, CanShoot = true, EnemyKeyForShooting = 1, ShootSpeed = 2.5 });
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void WorldMapRepositoryRoundTrips()
        {
            // Empty cell files are created under the names that the rows refer to, so each row's
            // cell file exists when the map is loaded.
            File.WriteAllText(directory + "worldmap-0.csv", "");
            File.WriteAllText(directory + "worldmap-1.csv", "");
            AssertRoundTrip(WorldMapDefinition.GetCsvTitle() + "\n0,Zebes,worldmap-0.csv\n1,Tourian,worldmap-1.csv\n",
                file => new FileWorldMapRepository(file), w => w.ToCsvString(), 0, new WorldMapDefinition() { Name = "Norfair, lower" });
        }

        [Fact]
        public void WorldMapCellsSurviveSaveAndLoad()
        {
            WorldMapCellDefinition first = new WorldMapCellDefinition()
            {
                WorldMapWidth = 2, WorldMapHeight = 1, SongKey = 3, ParallaxBackgroundTextureKey = 4, IsHeated = true, WaterLevel = 5
            };
            // Row 0 holds every entry form: "5", "", "5|6", "|7".
            int?[,] layer1 = { { 5, null, 5, null }, { 1, 1, 1, 1 } };
            // The layers are indexed [y, x]; each AddTile call takes layer 1 and layer 2 for one
            // tile.
            int?[,] layer2 = { { null, null, 6, 7 }, { null, 2, null, 2 } };
            for (int y = 0; y < 2; y++)
            {
                for (int x = 0; x < 4; x++)
                {
                    first.AddTile(x, y, layer1[y, x], layer2[y, x]);
                }
            }
            first.DestructableBlockPlacements.Add(new DestructableBlockPlacementDefinition() { X = 1, Y = 2, DestructableBlockKey = 3 });
            first.EnemyPlacements.Add(new EnemyPlacementDefinition() { X = 4, Y = 5, EnemyKey = 6 });
            first.ItemPlacements.Add(new ItemPlacementDefinition() { WorldKey = 0, CellX = 1, CellY = 0, X = 7, Y = 8, ItemType = ItemType.MorphBall });
            first.DoorPlacements.Add(new DoorPlacementDefinition() { X = 0, Y = 9, DamageType = DamageType.Missile, DoorDirection = DoorDirection.Left });
            first.SaverPlacements.Add(new SaverDefinition() { X = 10, Y = 11 });
            first.VictoryPlacements.Add(new VictoryDefinition() { X = 12, Y = 13 });
            first.TeleporterPlacements.Add(new TeleporterDefinition()
            {
                X = 14, Y = 15, Destination = new WorldPosition() { WorldMapKey = 1, WorldCellX = 2, WorldCellY = 3, PositionX = 400, PositionY = 500 }
            });
            // A second cell at map column 2 has one empty tile, so both cells must come back in
            // order.
            WorldMapCellDefinition second = new WorldMapCellDefinition() { WorldMapX = 2, WorldMapWidth = 1, WorldMapHeight = 1 };
            second.AddTile(0, 0, 8, null);
            second.AddTile(1, 0, null, null);
            second.EnemyPlacements.Add(new EnemyPlacementDefinition() { X = 1, Y = 1, EnemyKey = 2 });

            FileWorldMapRepository repository = new FileWorldMapRepository(directory + "worldmaps.csv");
            WorldMapDefinition worldMap = new WorldMapDefinition() { Name = "Zebes" };
            worldMap.AddCell(first);
            worldMap.AddCell(second);
            repository.AddContent(worldMap);
            repository.Save(directory + "worldmaps.csv");

            // The header lists map x, map y, width, height, song, parallax, heated and water
            // level. Tile row 1 is "1,1|2,1,1|2", because layer 1 is all 1 and layer 2 is {null,
            // 2, null, 2}.
            Assert.StartsWith("Cell|0|0|2|1|3|4|True|5\n5,,5|6,|7\n1,1|2,1,1|2\nBlock|1|2|3\n", first.GetCSV());
            WorldMapDefinition loaded = new FileWorldMapRepository(directory + "worldmaps.csv").GetContent(0);
            Assert.Equal(worldMap.ToCsvString(), loaded.ToCsvString());
            // The map was created without a file name, yet its saved row names the cell file after
            // key 0.
            Assert.Equal("0,Zebes,worldmap-0.csv", loaded.ToCsvString());
            Assert.Equal(worldMap.GetListOfCells().Select(c => c.GetCSV()), loaded.GetListOfCells().Select(c => c.GetCSV()));
            // Tiles are read back as [x][y]: tile (3, 0) was written as "|7", so layer 2 holds 7
            // and layer 1 is null.
            Assert.Equal(7, loaded.GetListOfCells()[0].TileSetKeysLayer2[3][0]);
            Assert.Null(loaded.GetListOfCells()[0].TileSetKeysLayer1[3][0]);
        }

        [Fact]
        public void MissingFileLeavesRepositoriesEmpty()
        {
            // Each repository built on a file that does not exist must start empty instead of
            // failing.
            string missing = directory + "missing.csv";
            Assert.Empty(new FileRawContentRepository(missing).GetKeys());
            Assert.Empty(new FileTileSetRepository(missing).GetKeys());
            Assert.Empty(new FilePlayerRepository(missing).GetKeys());
            Assert.Empty(new FileWorldMapRepository(missing).GetKeys());
            Assert.Empty(new FileDestructableBlockRepository(missing).GetKeys());
            Assert.Empty(new FileEnemyRepository(missing).GetKeys());
        }

        [Fact]
        public void DefaultRawContentManagerLoadsDataFolder()
        {
            // The manager is given the parent directory, and it reads every table from the Data
            // subfolder under the file names below.
            string data = directory + "Data" + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(data);
            IDictionary<string, string> files = new Dictionary<string, string>()
            {
                ["textures.csv"] = "Key,FilePath\n0,textures\\tiles\\tileset\n",
                ["songs.csv"] = "Key,FilePath\n0,songs\\brinstar\n",
                ["fonts.csv"] = "Key,FilePath\n0,fonts\\main\n",
                ["soundeffects.csv"] = "Key,FilePath\n0,sounds\\jump\n",
                ["tilesets.csv"] = TileSetDefinition.GetCsvTitle() + "\n0,0,0,0,16,16,False,\n",
                ["player.csv"] = PlayerDefinition.GetCsvTitle() + "\n0,1,2,300,400,99\n",
                ["worldmaps.csv"] = WorldMapDefinition.GetCsvTitle() + "\n0,Zebes,worldmap-0.csv\n",
                ["worldmap-0.csv"] = "Cell|0|0|1|1|0||False|0\n1,2\n",
                ["blocks.csv"] = DestructableBlockDefinition.GetCsvTitle() + "\n0,Bomb Block,3,4,MajorExplosion,,\n",
                ["enemies.csv"] = EnemyDefinition.GetCsvTitle() + "\n0,Zoomer,1,2,Hop,True,10,5,,,True,True,False,False,False,False,,0,1\n"
            };
            foreach (KeyValuePair<string, string> file in files)
            {
                File.WriteAllText(data + file.Key, file.Value);
            }

            // The single row of worldmap-0.csv is "1,2", so tile (1, 0) has layer-1 key 2; that is
            // the value checked below, along with one value from several other tables.
            IRawContentManager manager = new DefaultRawContentManager(directory);

            Assert.Equal("textures\\tiles\\tileset", manager.TextureRepository.GetContent(0).FilePath);
            Assert.Equal("sounds\\jump", manager.SoundEffectRepository.GetContent(0).FilePath);
            Assert.Equal(99, manager.PlayerRepository.GetContent(0).Health);
            Assert.Equal(2, manager.WorldMapRepository.GetContent(0).GetListOfCells()[0].TileSetKeysLayer1[1][0]);
            Assert.Equal("Zoomer", manager.EnemyRepository.GetContent(0).Name);
        }
    }
}
