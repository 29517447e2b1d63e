/*
 * Switches the tooltip between two exclusive panels: true shows the population panel and hides the
 * mastery panel, and false does the reverse.
 */
using UnityEngine;

namespace Belsavel.Game
{
    public class CityHallInfoTooltipView : MonoBehaviour
    {
        [SerializeField]
        private GameObject _masteryView;
        [SerializeField]
        private GameObject _populationView;
        
        public void Configure(bool showPopulation)
        {
            _masteryView.SetActive(!showPopulation);
            _populationView.SetActive(showPopulation);
        }
    }
}
