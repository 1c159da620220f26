/*
 * Stores one serialized string, dotweenJsonStr, holding editor data for this GameObject.
 */
using UnityEngine;

namespace DRABELIA
{
    public class UIElementBind : MonoBehaviour
    {
        /// <summary>
        /// dotween编辑器数据存储
        /// </summary>
        [SerializeField]
        public string dotweenJsonStr;
    }
}
