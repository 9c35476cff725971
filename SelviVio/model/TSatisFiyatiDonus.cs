/*
 * Mutable struct of public price fields and a varmi flag, copied whole on assignment.
 */
namespace SelviVio.model
{
    public struct TSatisFiyatiDonus
    {
        public double fiyat;
        public double ind1;
        public double ind2;
        public double ind3;
        public double ind4;

        public double netfiyat;
        public double kdvdahil;
        /// <summary>
        /// False in a default instance, where every double is also zero.
        /// </summary>
        public bool varmi;
        public double kampanyalifiyat;

    }
}
