/*
 * Holds a list of action items, and ToString shows their count, for example "ActionsMenuModel(3)".
 */
using System.Collections.Generic;



namespace QUASADEX.UI.Models
    {
    public class ActionsMenuModel
        {
        public List<object> Actions { get; set; }

        public override string ToString()
            {
            return GetType().Name + "(" + Actions?.Count + ")";
            }
        }
    }
