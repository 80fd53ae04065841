/*
 * One page of interaction items with their paging details, in lower camel case property names.
 */
using System.Collections.Generic;

namespace QuaviTix.Models
{
    public class ResultInteractionCollsModel 
    {
        public List<InteractionCollModel> interactionColls { get; set; }
        public PageList pageInfo { get; set; }
    }
}
