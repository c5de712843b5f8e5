/*
 * Holds one optional ATNativeItemProperty for each native ad element: the parent container, icon,
 * main image, title, description, ad logo, call-to-action button and dislike button. Every field
 * starts null until it is assigned.
 */
using UnityEngine;

namespace AnyThinkAds.Api{
    public class ATNativeConfig
    {
        public ATNativeItemProperty parentProperty = null;
        public ATNativeItemProperty appIconProperty = null;
        public ATNativeItemProperty mainImageProperty = null;
        public ATNativeItemProperty titleProperty = null;
        public ATNativeItemProperty descProperty = null;
        public ATNativeItemProperty adLogoProperty = null;
        public ATNativeItemProperty ctaButtonProperty = null;
        public ATNativeItemProperty dislikeButtonProperty = null;
    }
}
