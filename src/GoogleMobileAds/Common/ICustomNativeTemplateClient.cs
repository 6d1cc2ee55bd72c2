/*
 * Declares access to one loaded custom native template ad. It exposes the template id, the asset
 * names, and text and image bytes looked up by key. It also reports clicks and impressions for the
 * host's own rendering.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
    public interface ICustomNativeTemplateClient {
        // Gets the template id.
        string GetTemplateId ();

        // Gets the byte array of the image related to the key.
        byte[] GetImageByteArray (string key);

        // Gets the list of available asset names.
        List<string> GetAvailableAssetNames ();

        // Gets the text value related to the key.
        string GetText (string key);

        // Perform click on asset.
        void PerformClick (string assetName);

        // Records Impression.
        void RecordImpression ();
    }

}
