/*
 * Splits a city hall revenue payout across registered drop points that are on screen for the
 * camera named Main, and pays each share as a cash reward. For each share, a particle prefab is
 * loaded under the drop point. When the particle's duration ends, a flying UI object carries the
 * reward, and its completion callback adds the value back to the display. Drop points are added
 * and removed through the two public methods. The total is logged as one coin-flow entry.
 */
using Belsavel.Core;
using Belsavel.Rewards;
using Belsavel.Rewards.FlyingObject;
using Belsavel.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Game
{
    public class CityHallRevenueCollectManager : Singleton<CityHallRevenueCollectManager>
    {
        [SerializeField] private PrefabLoader _prefabLoader;
        /// <summary>
        /// Adds a loader component on first access when none was assigned in the inspector.
        /// </summary>
        public PrefabLoader PrefabLoader { get { return _prefabLoader ?? (_prefabLoader = gameObject.GetOrAddComponent<PrefabLoader>()); } }

        /// <summary>
        /// A set keeps each transform only once, so adding the same point twice does not give it an
        /// extra share.
        /// </summary>
        HashSet<Transform> _revenueDroppingTransforms = new HashSet<Transform>();
        /// <summary>
        /// Reused on every lookup. GetRevenueDroppingTransformsOnScreen clears it and returns this
        /// same list.
        /// </summary>
        List<Transform> _cachedTransformsOnScreen = new List<Transform>();

        public void AddRevenueDroppingTransform(Transform transform)
        {
            _revenueDroppingTransforms.Add(transform);
        }

        public void RemoveFromRevenueDroppingTransform(Transform transform)
        {
            _revenueDroppingTransforms.Remove(transform);
        }

        public void CollectRevenue(int totalRevenue)
        {
            var cachedTransforms = GetRevenueDroppingTransformsOnScreen();
            var dropAmounts = GetDropAmounts(totalRevenue, cachedTransforms.Count);

            const string reason = CoinFlowTrackUtils.kActionCityHall;

            for (int i = 0; i < dropAmounts.Count; i++)
            {
                if (dropAmounts[i] > 0)
                {
                    var reward = new CashReward(dropAmounts[i]);
                    // The value is removed from the display before Apply and added back when the
                    // flying object lands, so the shown total rises with the animation.
                    reward.RemoveFromDisplayValue();
                    reward.Apply();
                    // Index i matches cachedTransforms because dropAmounts has at most one entry
                    // per on-screen transform.
                    ShowRevenueCollectParticle(cachedTransforms[i], reward);
                }
            }

            int amount = totalRevenue;

            // Logged once for the whole total, not once per drop.
            CoinFlowTrackUtils.LogCoinflow(true, reason, null, null, string.Empty, 0, amount);
        }

        public List<int> GetDropAmounts(int totalRevenue, int positionCount)
        {
            // If the cap is greater than 0 and less than the number of cache positions then use the cap instead.
            if (GameContextModel<AppConstantsMessage, AppConstants>.Instance.NumRevenuePositionCap > 0)
            {
                positionCount = Math.Min(positionCount, GameContextModel<AppConstantsMessage, AppConstants>.Instance.NumRevenuePositionCap);
            }

            List<int> dropAmounts = new List<int>();
            int dooberCoinRate = GameContextModel<AppConstantsMessage, AppConstants>.Instance.TargetRevenueCoinsPerDoober;
            // If a full rate for every position would exceed the total, rate-sized drops go to as
            // few positions as needed. Otherwise the total is split evenly across all positions.
            int maxSplit = dooberCoinRate * positionCount;
            int amountLeft = 0;
            int amountPerDoober = 0;
            int numCoinDroppingDoobers = 0;
            if (maxSplit > totalRevenue)
            {
                amountPerDoober = dooberCoinRate;
                // Example: rate 10, 4 positions, total 25 gives maxSplit 40, which is more than
                // 25, so there are 2 drops of 10 with 5 left over.
                numCoinDroppingDoobers = totalRevenue / amountPerDoober;
            }
            else
            {
                // Example: rate 10, 3 positions, total 100 gives maxSplit 30, so each position
                // gets 33 with 1 left over.
                amountPerDoober = (int)((float)totalRevenue / (float)positionCount);
                numCoinDroppingDoobers = positionCount;
            }

            // Setup Doobers
            for (int i = 0; i < positionCount; i++)
            {
                int amount = (i < numCoinDroppingDoobers) ? amountPerDoober : 0;
                 
                dropAmounts.Add(amount);
            }

            // Tidy up the last coins
            amountLeft = totalRevenue - amountPerDoober * numCoinDroppingDoobers;
            // In the first example, the 5 leftovers go to positions 2, 3, 0, 1 and 2, giving 11,
            // 11, 2, 1. In the second, the 1 leftover goes to position 0, giving 34, 33, 33.
            // Either way the entries sum to the total.
            while(amountLeft > 0 && positionCount > 0)
            {
                // The modulo lets leftovers wrap onto earlier positions.
                ++dropAmounts[numCoinDroppingDoobers % positionCount];
                --amountLeft;
                ++numCoinDroppingDoobers;
            }
            
            return dropAmounts;
        }
       
        private List<Transform> GetRevenueDroppingTransformsOnScreen() 
        { 
            _cachedTransformsOnScreen.Clear();

            // If no camera named Main is found, the list stays empty.
            var mainCameraComponent = CameraUtils.GetCameraByName("Main");

            if (mainCameraComponent != null)
            {
                foreach (var transform in _revenueDroppingTransforms)
                {
                    // Only the transform's world position is tested, so a point whose position is
                    // off screen gets no share.
                    if (CameraUtils.IsOnScreen(mainCameraComponent, transform.position))
                    {
                        _cachedTransformsOnScreen.Add(transform);
                    }
                }
            }

            return _cachedTransformsOnScreen;
        }
        
        private string RevenueCollectParticleName()
        {
            return "vfx_business_revenue_collection";
        }

        private void ShowRevenueCollectParticle(Transform destination, IReward reward)
        {
            string particleName = RevenueCollectParticleName();
            // The reward is already applied at this point. Only the visuals wait for the prefab to
            // load.
            PrefabLoader.InstantiateObject(particleName, (GameObject obj) =>
            {
                // Passing false keeps the prefab's local position, rotation and scale, now
                // relative to the destination, instead of preserving its world pose.
                obj.transform.SetParent(destination.transform, false);

                var particle = obj.GetComponentInChildren<ParticleSystem>();
                if (particle != null)
                {
                    // The flying object waits for the particle's duration. If no particle system
                    // is found, it starts at once.
                    var delayedActionToShowObject = new DelayedAction(() =>
                    {
                        ShowFlyingObject(destination, reward);
                    }, particle.duration);

                    StartCoroutine(delayedActionToShowObject.ProcessAfterDelay());
                }
                else 
                {
                    ShowFlyingObject(destination, reward);
                }
            });
        }

        private void ShowFlyingObject(Transform startTransform, IReward reward)
        {
            // The flight starts at the drop point's world position, using a config that the
            // factory builds for this reward.
            IFlyingUIObjectConfig flyingObjConfig = FlyingUIObjectConfigFactoryManager.GetFactory().MakeConfig(reward, startTransform.position);

            flyingObjConfig.completionCallback = () =>
            {
                reward.AddToDisplayValue();
            };

            FlyingUIObjectViewController.Present(new FlyingUIObjectViewController(flyingObjConfig));
        }
    }
}
