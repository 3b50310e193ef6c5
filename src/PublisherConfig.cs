/*
 * Picks an asset bundle server for a file by weight, with the choice fixed per device. Each
 * AssetBundleServers maps a base URL to an integer weight.
 */
using System.Collections.Generic;
using UnityEngine;

internal class PublisherConfig
{
    public AssetBundleServers FastAssetBundleServers = null;
    public AssetBundleServers SlowAssetBundleServers = null;

    public Dictionary<Pack, AssetBundleServers> OverrideHostingFast = new Dictionary<Pack, AssetBundleServers>();
    public Dictionary<Pack, AssetBundleServers> OverrideHostingSlow = new Dictionary<Pack, AssetBundleServers>();
}

internal class AssetBundleServers : Dictionary<string, int>
{
    public string GetPath(string file)
    {
        var count = 0;
        foreach ( var kvp in this )
        {
            count += BuildSetup.brokenUrls.Contains(kvp.Key + file) ? 0 : kvp.Value;
        }
        // The device id hash picks a slot in 0..count-1, and weights are consumed in enumeration
        // order, skipping broken URLs. With A weighing 3 and B weighing 1, count is 4: n from 0 to
        // 2 gives A, and n 3 gives B.
        if ( count > 0 )
        {
            var n = Mathf.Abs(Encryption.HashInt(GlobalSetup.DeviceID)) % count;
            foreach ( var kvp in this )
            {
                var tile = kvp.Key + file;
                if ( BuildSetup.brokenUrls.Contains(tile) )
                {
                    continue;
                }
                if ( kvp.Value > n )
                {
                    return tile;
                }
                else
                {
                    n -= kvp.Value;
                }
            }
        }
        // Reached when the weights total zero or every URL is broken. The first entry is returned
        // even if it is broken, and an empty set yields an empty string.
        Debug.LogError("No servers available");
        foreach ( var kvp in this )
        {
            return kvp.Key + file;
        }
        return string.Empty;
    }
}
