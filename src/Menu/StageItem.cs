/*
 * Holds one menu entry's inspector-set data: its menu index, the stage number it opens, the drones
 * it allows and the drone chosen. Getters expose these, and SetSelectDrone is the only setter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Menu
{
    public class StageItem : MonoBehaviour
    {
        [SerializeField]
        private int menuIndex;  // index of this menu

        [SerializeField]
        private int stageNumber;    // index of corresponding stage

        [SerializeField]
        private Global.DroneType[] m_UseDrone;      //어떤 드론을 사용하나

        [SerializeField]
        private Global.DroneType m_SelectDrone;     //내가 선택한 드론은 어떤건가


        public Global.DroneType GetSelectDrone()
        {
            return m_SelectDrone;
        }

        public int GetIndex()
        {
            return menuIndex;
        }

        public int GetStageNum()
        {
            return stageNumber;
        }
        public Global.DroneType[] GetUseDrone()
        {
            return m_UseDrone;
        }
        public int GetUseDroneCount()
        {
            return m_UseDrone.Length;
        }
        /// <summary>
        /// Changes only this component's in-memory choice; nothing here saves it.
        /// </summary>
        public void SetSelectDrone(Global.DroneType drone)
        {
            m_SelectDrone = drone;
        }
    }
}
