/*
 * Names the two inventory-send triggers: Connect and Filled.
 */
using Core.BaseBroker;
using Logger;
using libEVTEVIOApi;
using libOrderVerifyApi;
using System.Collections.Concurrent;

namespace Core.PELRATOR
{
    public enum SendInventoryKind
    { 
        Connect,
        Filled,
    }
}
