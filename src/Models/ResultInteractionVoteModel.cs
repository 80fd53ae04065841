/*
 * Result envelope pairing a list of InteractionVoteModel votes with PageList paging data.
 */
using System.Collections.Generic;
using Prism.Mvvm;
using Helper = QuaviTix.Helper;

namespace QuaviTix.Models
{
    public class ResultInteractionVoteModel
    {
        public List<InteractionVoteModel> Votes { get; set; }
        public PageList Page { get; set; }
    }
}
