/*
 * Stores up to four channel slots as parallel numbered property sets: the unsuffixed set, then
 * sets 1, 2 and 3. Callers read a slot's name or id by a zero-based index. Slots 1 to 3 also carry
 * a hidden flag, which the unsuffixed slot lacks.
 */
using Prism.Mvvm;

namespace QuaviTix.Models
{
    public class ChannelModel: BindableBase
    {

        public string Name { get; set; }
        public string Icon { get; set; }
        public string ChannelId { get; set; }
        public bool NeedCheck { get; set; }


        public string Name1 { get; set; }
        public string Icon1 { get; set; }
        public string ChannelId1 { get; set; }
        public bool NeedCheck1 { get; set; }
        public bool Hidden1 { get; set; }


        public string Name2 { get; set; }
        public string Icon2 { get; set; }
        public string ChannelId2 { get; set; }
        public bool NeedCheck2 { get; set; }
        public bool Hidden2 { get; set; }


        public string Name3 { get; set; }
        public string Icon3 { get; set; }
        public bool Hidden3 { get; set; }

        public string ChannelId3 { get; set; }
        public bool NeedCheck3 { get; set; }


        /// <summary>
        /// Maps index 0 to Name, 1 to Name1, 2 to Name2 and 3 to Name3. Any other index, including
        /// a negative one, returns an empty string instead of throwing.
        /// </summary>
        public string GetChannelName(int index)
        {

            switch (index)
            {
                case 0:
                    {
                        return Name;
                    }
                case 1:
                    {
                        return Name1;
                    }
                case 2:
                    {
                        return Name2;
                    }
                case 3:
                    {
                        return Name3;
                    }
                default:
                    {
                        return "";
                    }
            }
        }


        /// <summary>
        /// Uses the same index mapping as GetChannelName, but over the ChannelId fields. For
        /// example, index 2 returns ChannelId2 and index 4 returns "".
        /// </summary>
        public string GetChannelId(int index)
        {

            switch (index)
            {
                case 0:
                    {
                        return ChannelId;
                    }
                case 1:
                    {
                        return ChannelId1 ;
                    }
                case 2:
                    {
                        return ChannelId2;
                    }
                case 3:
                    {
                        return ChannelId3;
                    }
                default:
                    {
                        return "";
                    }
            }
        }
    }
}
