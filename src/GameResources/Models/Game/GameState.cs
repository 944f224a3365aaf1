/*
 * Holds the running game: the player, the saved progress (flags, visited cells, taken items) and
 * the live objects of the one active world map cell. ActivateWorldMapCell rebuilds all the live
 * lists from the cell's placements, filtered by that progress. Update advances the tiles, the
 * player and each live object, drops expired objects, and then moves the player into a
 * neighbouring cell if it walked out, which activates that cell. ActivateWorldMapCell must run
 * once before the first Update. The player, weapons and physics all read and change these shared
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameResources.Manager;
using GameResources.Models.Effects;
using GameResources.Models.Physics;
using GameResources.Models.Samus;
using GameResources.Models.Weapons;
using GameResources.Models.World;
using RawResources.Models;

namespace GameResources.Models.Game
{
    public class GameState
    {
        private readonly IGameContentManager gameContentManager;
        /// <summary>
        /// Null until ActivateWorldMapCell runs, and GetActiveWorldMapCell returns it as it is.
        /// </summary>
        private WorldMapCell activeWorldMapCell;

        public Player Player { get; set; }
        public int GameSlot { get; set; }
        public bool IsVictory { get; set; }
        public VariableState VariableState { get; set; }
        public MapHistory MapHistory { get; set; }
        public IList<ItemPlacementDefinition> TakenItems { get; set; }

        /// <summary>
        /// Each getter returns the same list for the life of the state, and ActivateWorldMapCell
        /// empties and refills these lists rather than replacing them.
        /// </summary>
        public IList<Item> ActiveItems { get; }
        public IList<DestructableBlock> ActiveDestructableBlocks { get; }
        public IList<Enemy> ActiveEnemies { get; }
        public IList<Teleporter> ActiveTeleporters { get; }
        public IList<Saver> ActiveSavers { get; }
        public IList<Victory> ActiveVictories { get; }
        public IList<IWeaponSprite> ActiveWeaponSprites { get; }
        public IList<Door> ActiveDoors { get; }
        public IList<IEffect> ActiveEffects { get; }

        public GameState(IGameContentManager gameContentManager)
        {
            this.gameContentManager = gameContentManager;

            VariableState = new VariableState();
            MapHistory = new MapHistory();
            TakenItems = new List<ItemPlacementDefinition>();

            ActiveItems = new List<Item>();
            ActiveDestructableBlocks = new List<DestructableBlock>();
            ActiveEnemies = new List<Enemy>();
            ActiveTeleporters = new List<Teleporter>();
            ActiveSavers = new List<Saver>();
            ActiveVictories = new List<Victory>();
            ActiveWeaponSprites = new List<IWeaponSprite>();
            ActiveDoors = new List<Door>();
            ActiveEffects = new List<IEffect>();
        }

        public WorldMap GetActiveWorldMap()
        {
            // Looked up on every call from the player's WorldMapKey, so the result follows the
            // player.
            return gameContentManager.WorldMapRepository.GetContentByKey(Player.Position.WorldMapKey);
        }

        public WorldMapCell GetActiveWorldMapCell()
        {
            return activeWorldMapCell;
        }

        public void ActivateWorldMapCell()
        {
            var position = Player.Position;
            // The player's cell coordinates index Cells; EnterNeighbouringCell sets them to the
            // new cell's WorldMapX and WorldMapY before calling here.
            activeWorldMapCell = GetActiveWorldMap().Cells[position.WorldCellX][position.WorldCellY];
            MapHistory.VisitCell(activeWorldMapCell);

            ActiveItems.Clear();
            ActiveDestructableBlocks.Clear();
            ActiveEnemies.Clear();
            ActiveTeleporters.Clear();
            ActiveSavers.Clear();
            ActiveVictories.Clear();
            // Weapon sprites and effects are cleared as well, so shots and messages do not carry
            // over into the new cell.
            ActiveWeaponSprites.Clear();
            ActiveDoors.Clear();
            ActiveEffects.Clear();

            // Placements already in TakenItems are not recreated, so a pickup stays gone across
            // cells and saves.
            foreach (var placement in activeWorldMapCell.ItemPlacements.Where(x => !IsItemTaken(x)))
                ActiveItems.Add(new Item(placement, gameContentManager));

            foreach (var placement in activeWorldMapCell.DestructableBlockPlacements)
            {
                var block = gameContentManager.DestructableBlockRepository.GetContentByKey(placement.DestructableBlockKey);
                // A flag that was never set reads as false, so the block still appears.
                if (VariableState.GetVariable(block.OnlyShowIfVariableIsFalse)) continue;
                // A block is placed by the top-left corner of its tile: tile (3, 5) with a tile
                // size of 32 gives (96, 160).
                block.Position = new WorldPosition { PositionX = placement.X * TileSet.DRAW_SIZE, PositionY = placement.Y * TileSet.DRAW_SIZE };
                ActiveDestructableBlocks.Add(block);
            }

            foreach (var placement in activeWorldMapCell.EnemyPlacements)
            {
                var enemy = gameContentManager.EnemyRepository.GetContentByKey(placement.EnemyKey);
                if (VariableState.GetVariable(enemy.OnlyShowIfVariableIsFalse)) continue;
                // Enemies are anchored at the middle of the bottom edge, the same anchor the
                // player's collision area uses. Tile (3, 5) with a tile size of 32 gives x 112 and
                // y 192, the floor of that tile.
                enemy.Position.PositionX = placement.X * TileSet.DRAW_SIZE + TileSet.DRAW_SIZE / 2;
                enemy.Position.PositionY = (placement.Y + 1) * TileSet.DRAW_SIZE;
                ActiveEnemies.Add(enemy);
            }

            foreach (var placement in activeWorldMapCell.DoorPlacements)
                ActiveDoors.Add(new Door(placement, gameContentManager));

            foreach (var placement in activeWorldMapCell.TeleporterPlacements)
                ActiveTeleporters.Add(new Teleporter(placement, gameContentManager));

            foreach (var placement in activeWorldMapCell.SaverPlacements)
                ActiveSavers.Add(new Saver(placement, gameContentManager));

            foreach (var placement in activeWorldMapCell.VictoryPlacements)
                ActiveVictories.Add(new Victory(placement, gameContentManager));
        }

        public bool IsItemTaken(ItemPlacementDefinition placement)
        {
            // Placements are matched by value, because a loaded save holds objects distinct from
            // the cell's own placements.
            return TakenItems.Any(x => x.WorldKey == placement.WorldKey && x.CellX == placement.CellX && x.CellY == placement.CellY && x.X == placement.X && x.Y == placement.Y);
        }

        public bool IsBossInRoom()
        {
            return ActiveEnemies.Any(x => x.IsBoss && !x.IsExpired);
        }

        public void Update(long ticks)
        {
            // The player updates before everything else, so objects updated later in the frame see
            // where it moved and what it fired.
            activeWorldMapCell.UpdateTiles(ticks);

            Player.Update(this, gameContentManager, ticks);

            UpdateAll(ActiveItems, ticks);
            UpdateAll(ActiveDestructableBlocks, ticks);
            UpdateAll(ActiveEnemies, ticks);
            UpdateAll(ActiveDoors, ticks);
            UpdateAll(ActiveWeaponSprites, ticks);
            UpdateAll(ActiveTeleporters, ticks);
            UpdateAll(ActiveSavers, ticks);
            UpdateAll(ActiveVictories, ticks);

            // Effects are not moveable objects, so they get their own loop.
            for (var i = 0; i < ActiveEffects.Count; i++)
                ActiveEffects[i].Update(ticks);

            // Items leave ActiveItems in Player.TakeItems; teleporters, savers and victories are
            // not removed here.
            RemoveExpired(ActiveDestructableBlocks, x => x.IsExpired);
            RemoveExpired(ActiveEnemies, x => x.IsExpired);
            RemoveExpired(ActiveDoors, x => x.IsExpired);
            RemoveExpired(ActiveWeaponSprites, x => x.IsExpired);
            RemoveExpired(ActiveEffects, x => x.IsExpired);

            // This runs last, so the whole frame plays out in the old cell before
            // ActivateWorldMapCell replaces the lists.
            EnterNeighbouringCell();
        }

        private void UpdateAll<T>(IList<T> moveableObjects, long ticks) where T : IMoveableObject
        {
            // An index loop keeps working if an update appends to the list, where a foreach would
            // throw, and anything appended is updated in the same pass.
            for (var i = 0; i < moveableObjects.Count; i++)
                moveableObjects[i].Update(this, gameContentManager, ticks);
        }

        private static void RemoveExpired<T>(IList<T> list, Func<T, bool> isExpired)
        {
            // Going backwards means RemoveAt only shifts entries that were already checked.
            for (var i = list.Count - 1; i >= 0; i--)
            {
                if (isExpired(list[i])) list.RemoveAt(i);
            }
        }

        private void EnterNeighbouringCell()
        {
            var position = Player.Position;
            // These are one screen's size in pixels; a cell spans WorldMapWidth by WorldMapHeight
            // screens.
            long screenWidth = WorldMapCellDefinition.NUM_TILES_WIDE * TileSet.DRAW_SIZE;
            long screenHeight = WorldMapCellDefinition.NUM_TILES_HIGH * TileSet.DRAW_SIZE;
            var cellWidth = activeWorldMapCell.WorldMapWidth * screenWidth;
            var cellHeight = activeWorldMapCell.WorldMapHeight * screenHeight;

            // Position is relative to the cell's top-left corner, so inside the cell means 0 to
            // cellWidth-1 and 0 to cellHeight-1.
            if (position.PositionX >= 0 && position.PositionX < cellWidth && position.PositionY >= 0 && position.PositionY < cellHeight)
                return;

            // The player left the cell: find the cell that holds the player's place in the world.
            var worldX = activeWorldMapCell.WorldMapX * screenWidth + position.PositionX;
            var worldY = activeWorldMapCell.WorldMapY * screenHeight + position.PositionY;
            // Example with 512-pixel screens: a one-screen cell at WorldMapX 2 and a player at x
            // -3 give a worldX of 1021, so screen 1 is looked up. If the cell found starts at
            // WorldMapX 1, the new x is 509. Floor keeps negative world values on the screen to
            // their left.
            var nextCell = GetActiveWorldMap().GetCellAtLocation((int)Math.Floor((double)worldX / screenWidth), (int)Math.Floor((double)worldY / screenHeight));

            if (nextCell == null)
            {
                // When no cell lies there, the player is held inside the current cell.
                position.PositionX = Math.Clamp(position.PositionX, 0, cellWidth - 1);
                position.PositionY = Math.Clamp(position.PositionY, 0, cellHeight - 1);
                return;
            }

            position.WorldCellX = nextCell.WorldMapX;
            position.WorldCellY = nextCell.WorldMapY;
            position.PositionX = worldX - nextCell.WorldMapX * screenWidth;
            position.PositionY = worldY - nextCell.WorldMapY * screenHeight;
            ActivateWorldMapCell();
        }

        public override string ToString()
        {
            // For example "2 - Energy 99": the slot, then the player's health.
            return GameSlot + " - Energy " + Player.CharacterStats.Health;
        }
    }
}
