/*
 * An int-keyed string table; strInit has an empty body, so strMsgDic starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.scripts.model
{
    public class StringMsg
    {
        public void strInit() {

        }

        public Dictionary<int, string> strMsgDic = new Dictionary<int,string>();
    }
}
