/*
 * Holds one record's timeTx and omount strings.
 */
using UnityEngine;

public class RecordDatas
{
   public string timeTx;
   public string omount;
}
