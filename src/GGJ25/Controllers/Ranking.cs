/*
 * Reads every row of the sheet when the scene starts, sorts the rows by score from highest down,
 * and passes the same sorted list to the storage and then to the ranking manager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GSSA;

namespace GGJ25.Controllers.Ranking
{
    /// <summary>
    /// The ranking scene's controller: reads the sheet and hands the rows on, best score first.
    /// </summary>
    public class Ranking : MonoBehaviour
    {
        private const string SHEET_NAME = "Crab";
        private const string SCORE_KEY = "Score";

        [SerializeField] private PlayerInformationStrage strage;
        [SerializeField] private RankingManager rankingManager;

        /// <summary>
        /// Passing an instance to ViewService.ChangeView loads the scene named after this declaring
        /// class, "Ranking".
        /// </summary>
        public class Context
        {
        }

        void Start()
        {
            new SpreadSheetQuery(SHEET_NAME).FindAsync(list =>
            {
                // The stable sort keeps sheet order for ties, so scores 5, 9, 5 become 9, then row
                // 0's 5, then row 2's 5. A missing or non-integer score throws.
                List<SpreadSheetObject> orderedList = list.OrderByDescending(row => int.Parse(row[SCORE_KEY].ToString())).ToList();
                strage.SetOrederedList(orderedList);
                rankingManager.Initialize(orderedList);
            });
        }
    }
}
