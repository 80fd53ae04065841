/*
 * Holds a building's name, unit count and floor count and turns them into display strings for
 * binding. Each string getter rebuilds its text from the raw fields on every read, so a value
 * assigned through a string setter raises a change notice but is replaced on the next read.
 */
using Prism.Mvvm;

namespace QuaviTix.Models
{
    public class BuildingModel : BindableBase
    {
        public string name { get; set; }
        public int unitcount { get; set; }
        public int floorcount { get; set; }


        private string _buildingStr;
        public string BuildingStr
        {
            get {
                _buildingStr = name;
                return _buildingStr; }
            set { SetProperty(ref _buildingStr, value); }
        }

        private string _unitcountStr;
        public string UnitcountStr
        {
            get
            {
                // For unitcount 6 this yields "本栋共计单元数:6".
                _unitcountStr = string.Format("本栋共计单元数:{0}", unitcount);
                return _unitcountStr;
            }
            set { SetProperty(ref _unitcountStr, value); }
        }

        private string _floorcountStr;
        public string FloorcountStr
        {
            get
            {
                _floorcountStr = string.Format("本栋共计层数:{0}", floorcount);
                return _floorcountStr;
            }
            set { SetProperty(ref _floorcountStr, value); }
        }
    }
}
