/*
 * Spawns one mob at each object tagged LocationTransform and tracks every pairing in both
 * directions: from location to its slot info, and from mob to its location. DestoryMob finds the
 * mob's location, drops the mob entry and destroys the mob through that slot. RegenMob puts a new
 * mob into an existing slot and adds the mob-to-location entry back.
 */
using UnityEngine;
using System.Collections;

public class ION_RegenManager
{
    GameObject	[]		regenPoints;
    Hashtable			regenListFromLocation;
    Hashtable			regenListFromMob;
    
    #region RegenInfo
    class RegenInfo : Object {
        GameObject	_mob;
        private float _RemainRegenTime {set; get;}

        public RegenInfo(GameObject mob) {
            _mob			= mob;
            _RemainRegenTime= 0f;
        }
        ~RegenInfo() {
            ClearMob();
        }
        /// <summary>
        /// Destroys the held mob only if one is present, then sets the remaining regen time to 5;
        /// with no mob held, nothing changes.
        /// </summary>
        public void ClearMob() {
            if (_mob) {
                Destroy(_mob);
                _mob			= null;
                _RemainRegenTime= 5f;
            }
        }
        public void SetNewMob(GameObject mob) {
            ClearMob();
            _mob	= mob;
        }
    }

    #endregion


    public ION_RegenManager() {
        regenPoints = GameObject.FindGameObjectsWithTag("LocationTransform");

        regenListFromLocation = new Hashtable();//key regenpoint, value regeninfo
        regenListFromMob = new Hashtable();		//key mob, value regenPoint GameObject;

        for (int i = 0; i < regenPoints.Length; i++) {
            GameObject mob	= GameMain.ObjectFactory.CreateMob1(GameMain.AssetManager);
            mob.transform.position = regenPoints[i].transform.position;
            mob.transform.rotation = regenPoints[i].transform.rotation;

            regenListFromMob.Add(mob, regenPoints[i]);
            regenListFromLocation.Add(regenPoints[i], new RegenInfo(mob));
        }
    }
    ~ION_RegenManager() {
    }

    //몬스터 사망시 호출하여 몬스터를 제거한다
    public void DestoryMob(GameObject mob) {
        // Unknown or already removed mobs are ignored, so a second call for the same mob does
        // nothing.
        if (regenListFromMob.Contains(mob)) {
            GameObject regenPoint = regenListFromMob[mob] as GameObject;
            regenListFromMob.Remove(mob);
            RegenInfo regenInfo = regenListFromLocation[regenPoint] as RegenInfo;
            regenInfo.ClearMob();
        }
    }

    private void Update() {
    }
    private void RegenMob(GameObject regenPoint, GameObject mob) {
        if (regenListFromLocation.Contains(regenPoint)) {
            RegenInfo regenInfo = regenListFromLocation[regenPoint] as RegenInfo;
            regenInfo.SetNewMob(mob);
            // Hashtable.Add throws on a duplicate key, so the same mob cannot be registered twice.
            regenListFromMob.Add(mob, regenPoint);
        }
    }
}
