/*
 * Tracks which upgrades the player owns, how much of each ammunition the player carries and its
 * cap, and which weapon is selected. AddItem turns a collected item into either an ownership flag
 * or an ammunition change. SelectNextWeapon cycles the selection through the weapons whose cap is
 * above zero, asking GetMaximum for each cap. UseSelectedWeapon spends one unit of the selected
 * ammunition. The beam is always selectable and never spends ammunition.
 */
using System;
using RawResources.Models;

namespace GameResources.Models.Samus {
    public class PlayerInventory {

        public enum Weapons {
            Beam,
            Missile,
            SuperMissile,
            SuperBomb
        }

        /// <summary>
        /// Starts as Beam, the enum's first value, until SelectNextWeapon changes it.
        /// </summary>
        public PlayerInventory.Weapons SelectedWeapon { get; set; }

        public int Missiles { get; set; }
        public int MissilesMax { get; set; }
        public int SuperMissiles { get; set; }
        public int SuperMissilesMax { get; set; }
        public int SuperBombs { get; set; }
        public int SuperBombsMax { get; set; }

        public bool HasChargeBeam { get; set; }
        public bool HasWaveBeam { get; set; }
        public bool HasSpazerBeam { get; set; }
        public bool HasIceBeam { get; set; }
        public bool HasPlasmaBeam { get; set; }
        public bool HasVariaSuit { get; set; }
        public bool HasGravitySuit { get; set; }
        public bool HasMorphBall { get; set; }
        public bool HasBombs { get; set; }
        public bool HasSpringBall { get; set; }
        public bool HasSuperJump { get; set; }
        public bool HasSpeedBoost { get; set; }
        public bool HasSpaceJump { get; set; }
        public bool HasScrewAttack { get; set; }

        // Adds what an item gives; energy is the player's, not the inventory's.
        public void AddItem(ItemType itemType, int quantity) {
            // Item types with no case here leave the inventory unchanged.
            switch (itemType) {
                case ItemType.Bombs: this.HasBombs = true; break;
                case ItemType.ChargeBeam: this.HasChargeBeam = true; break;
                case ItemType.IceBeam: this.HasIceBeam = true; break;
                case ItemType.MorphBall: this.HasMorphBall = true; break;
                case ItemType.PlasmaBeam: this.HasPlasmaBeam = true; break;
                case ItemType.Spazer: this.HasSpazerBeam = true; break;
                case ItemType.SpringBall: this.HasSpringBall = true; break;
                case ItemType.SuperJump: this.HasSuperJump = true; break;
                case ItemType.Varia: this.HasVariaSuit = true; break;
                case ItemType.WaveBeam: this.HasWaveBeam = true; break;
                case ItemType.Gravity: this.HasGravitySuit = true; break;
                case ItemType.SpaceJump: this.HasSpaceJump = true; break;
                case ItemType.ScrewAttack: this.HasScrewAttack = true; break;
                case ItemType.SpeedBoost: this.HasSpeedBoost = true; break;
                // Expansions raise the cap and the count by the same amount, so 5 of 10 missiles
                // with quantity 5 becomes 10 of 15.
                case ItemType.Missiles: this.MissilesMax += quantity; this.Missiles += quantity; break;
                case ItemType.SuperMissiles: this.SuperMissilesMax += quantity; this.SuperMissiles += quantity; break;
                case ItemType.SuperBombs: this.SuperBombsMax += quantity; this.SuperBombs += quantity; break;
                // Pickups refill only up to the cap: 8 of 10 plus 5 gives 10, and with a cap of 0
                // the count stays 0.
                case ItemType.PickupMissile: this.Missiles = Math.Min(this.Missiles + quantity, this.MissilesMax); break;
                case ItemType.PickupSuperMissile: this.SuperMissiles = Math.Min(this.SuperMissiles + quantity, this.SuperMissilesMax); break;
                case ItemType.PickupSuperBomb: this.SuperBombs = Math.Min(this.SuperBombs + quantity, this.SuperBombsMax); break;
            }
        }

        // Moves the selection to the next weapon the player owns, or back to the beam.
        public void SelectNextWeapon() {
            PlayerInventory.Weapons next = this.SelectedWeapon;
            do {
                // Wraps from SuperBomb back to Beam, so the loop always ends at Beam at the latest
                // and cannot spin forever.
                next = next == PlayerInventory.Weapons.SuperBomb ? PlayerInventory.Weapons.Beam : next + 1;
            } while (next != PlayerInventory.Weapons.Beam && GetMaximum(next) == 0);
            this.SelectedWeapon = next;
        }

        // Takes one of the selected weapon's ammunition; false when there is none.
        public bool UseSelectedWeapon() {
            // Beam matches no case and returns false, as does any weapon whose count is already 0,
            // so the count never goes negative.
            if (this.SelectedWeapon == PlayerInventory.Weapons.Missile && this.Missiles > 0) {
                this.Missiles--;
                return true;
            }
            if (this.SelectedWeapon == PlayerInventory.Weapons.SuperMissile && this.SuperMissiles > 0) {
                this.SuperMissiles--;
                return true;
            }
            if (this.SelectedWeapon == PlayerInventory.Weapons.SuperBomb && this.SuperBombs > 0) {
                this.SuperBombs--;
                return true;
            }
            return false;
        }

        private int GetMaximum(PlayerInventory.Weapons weapon) {
            if (weapon == PlayerInventory.Weapons.Missile) return this.MissilesMax;
            if (weapon == PlayerInventory.Weapons.SuperMissile) return this.SuperMissilesMax;
            // Any weapon other than the two missile kinds gets the super bomb cap;
            // SelectNextWeapon never passes Beam here.
            return this.SuperBombsMax;
        }
    }
}
