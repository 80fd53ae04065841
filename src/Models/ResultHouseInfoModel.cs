/*
 * The detail result for one housing project. It holds the project info, the building names, each
 * building's unit and floor counts keyed by string, the units, the rooms, a building id and the
 * attachments.
 */
using System.Collections.Generic;

namespace QuaviTix.Models
{
    public class ResultHouseInfoModel 
    {
        public HouseInfoDetailModel ProjectInfo { get; set; }

        public List<string> HouseBuilding { get; set; }

        public Dictionary<string,BuildingModelD> BuildDicts { get; set; }

        public List<HouseUnit> Units { get; set; }

        public List<RoomModel> Rooms { get; set; }

        public string BuildId { get; set; }
        public List<SiteAttachModel> Attachs { get; set; }
    }

    /// <summary>
    /// Holds counts only; BuildingModel adds the name and the display strings.
    /// </summary>
    public class BuildingModelD
    {
        public int unitcount { get; set; }
        public int floorcount { get; set; }
    }

}
