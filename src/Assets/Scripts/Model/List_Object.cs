/*
 * Holds a versioned list of ObjectInfo entries. Each entry is a placement record with an align
 * type, start value, count, rotate, arc, curve, interval and an OBJECT_NUM order array. ObjectInfo
 * is filled by data and copied by clone, and List_Object wraps index-based add, get and remove
 * calls on its obj list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Model
{
    public class ObjectInfo
    {
        public ALIGN_TYPE type { get; set; }
        public float startPoz { get; set; }

        public int cunt { get; set; }
        public int rotate { get; set; }
        public int arc { get; set; }
        public int curve { get; set; }

        public int interval { get; set; }
        public OBJECT_NUM[] oderList;

        /// <summary>
        /// Resets every field except oderList, which keeps its current array.
        /// </summary>
        public void reset()
        {
            type = ALIGN_TYPE.LINER;
            startPoz = 0f;
            cunt = 0;
            rotate = 0;
            arc = 0;
            curve = 0;
            interval = 0;
        }

        public void data(ALIGN_TYPE _type, float _startPoz, int _cunt, int _rot, int _arc, int _curve, int _interval, OBJECT_NUM[] _oderList)
        {
            type = _type;
            startPoz = _startPoz;
            cunt = _cunt;
            rotate = _rot;
            arc = _arc;
            curve = _curve;
            interval = _interval;
            oderList = _oderList;
        }

        /// <summary>
        /// The oderList array itself is cloned, so changing slots in the copy leaves the original's
        /// array as it was; a null oderList makes this throw.
        /// </summary>
        public ObjectInfo clone()
        {
            ObjectInfo obj = new ObjectInfo();
            obj.data(type,startPoz,cunt,rotate,arc,curve,interval,(OBJECT_NUM[])oderList.Clone());
            return obj;
        }
    }

    public class List_Object
    {
        public int ver { get; set; }
        public List<ObjectInfo> obj { get; set; }

        /// <summary>
        /// Returns the new item's index: with 3 items already present it returns 3.
        /// </summary>
        public int addObjectinfo(ObjectInfo _obj)
        {
            obj.Add(_obj);
            return obj.Count - 1;
        }
        public ObjectInfo getObjectInfoAt(int _index)
        {
            return obj[_index];
        }        
        /// <summary>
        /// Returns the new last index, so removing from a one-item list returns -1; an index
        /// outside the list throws.
        /// </summary>
        public int removeObjectInfoAt(int _index)
        {
            obj.RemoveAt(_index);
            return obj.Count - 1;
        }
        public int length
        {
            get { return obj.Count; }
        }
        /// <summary>
        /// Setting Capacity to 0 drops the backing storage as well as the items.
        /// </summary>
        public void reset()
        {
            obj.Clear();
            obj.Capacity = 0;
        }
    }
}
