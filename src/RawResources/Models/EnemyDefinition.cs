/*
 * Holds one enemy's raw data and writes it as one CSV line whose columns match GetCsvTitle in
 * order, so a new property must be added to both at the same position. Text columns go through
 * CsvLine.Escape, enums are written by name, and booleans are written as True or False.
 */
using System.Globalization;
using System.Text;

namespace RawResources.Models
{
    public class EnemyDefinition
    {
        public int Key { get; set; }
        public string Name { get; set; }
        public int TextureKey1 { get; set; }
        public int TextureKey2 { get; set; }
        public EnemyMotionType MotionType { get; set; }
        public bool IsScrewable { get; set; }
        public int Health { get; set; }
        public int Attack { get; set; }
        public string OnlyShowIfVariableIsFalse { get; set; }
        public string SetVariableToTrueUponDeath { get; set; }
        public bool IsBombable { get; set; }
        public bool IsFreezeable { get; set; }
        public bool IsImmediatelyFreezable { get; set; }
        public bool IsBoss { get; set; }
        public bool IsExplosive { get; set; }
        public bool CanShoot { get; set; }
        public int? EnemyKeyForShooting { get; set; }
        public double ShootSpeed { get; set; }
        public double ItemDropChance { get; set; }

        /// <summary>
        /// Nineteen column names, in the order ToCsvString writes them.
        /// </summary>
        public static string GetCsvTitle()
        {
            return "Key,Name,TextureKey1,TextureKey2,MotionType,IsScrewable,Health,Attack,OnlyShowIfVariableIsFalse,SetVariableToTrueUponDeath,"
                + "IsBombable,IsFreezeable,IsImmediatelyFreezable,IsBoss,IsExplosive,CanShoot,EnemyKeyForShooting,ShootSpeed,ItemDropChance";
        }

        public string ToCsvString()
        {
            StringBuilder result = new StringBuilder();

            result.Append(Key);
            result.Append(',');
            // A name with a comma is quoted: Big, bad becomes "Big, bad", so it stays one column.
            result.Append(CsvLine.Escape(Name));
            result.Append(',');
            result.Append(TextureKey1);
            result.Append(',');
            result.Append(TextureKey2);
            result.Append(',');
            // Written by name, such as Flying, so reordering EnemyMotionType values does not
            // change the file.
            result.Append(MotionType);
            result.Append(',');
            result.Append(IsScrewable);
            result.Append(',');
            result.Append(Health);
            result.Append(',');
            result.Append(Attack);
            result.Append(',');
            // Null and empty variable names both give an empty column.
            result.Append(CsvLine.Escape(OnlyShowIfVariableIsFalse));
            result.Append(',');
            result.Append(CsvLine.Escape(SetVariableToTrueUponDeath));
            result.Append(',');
            result.Append(IsBombable);
            result.Append(',');
            result.Append(IsFreezeable);
            result.Append(',');
            result.Append(IsImmediatelyFreezable);
            result.Append(',');
            result.Append(IsBoss);
            result.Append(',');
            result.Append(IsExplosive);
            result.Append(',');
            result.Append(CanShoot);
            result.Append(',');
            // A null key is written as an empty column.
            result.Append(EnemyKeyForShooting);
            result.Append(',');
            // Invariant culture keeps '.' as the decimal mark. A culture that writes 1,5 would
            // split the value into two columns.
            result.Append(ShootSpeed.ToString(CultureInfo.InvariantCulture));
            result.Append(',');
            result.Append(ItemDropChance.ToString(CultureInfo.InvariantCulture));

            return result.ToString();
        }
    }
}
