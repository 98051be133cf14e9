/*
 * Wraps a list of Buff_struct values in a class under the single field BUFF.
 */
using System.Collections.Generic;
using UnityEngine;

public class Buff_class
{
    public List<Buff_struct> BUFF;
}
