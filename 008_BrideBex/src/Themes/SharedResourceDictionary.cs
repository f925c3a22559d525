using System;
using System.Collections.Generic;
using System.Windows;

namespace BrideBex.Common.Themes.Themes;

/// <summary>
/// Shared resource dictionary that loads each source only once and merges
/// the already loaded dictionary on every further use of the same source.
/// </summary>
public class SharedResourceDictionary : ResourceDictionary
{
   /// <summary>
   /// Cache keyed by source URI; being static, it is shared by every instance for the lifetime of
   /// the AppDomain.
   /// </summary>
   public static Dictionary<Uri, ResourceDictionary>   _sharedDictionaries = new();

   /// <summary>
   /// Gets or sets the source of the resource dictionary.
   /// </summary>
   public new Uri? Source
   {
      get { return _sourceUri; }
      set
      {
         _sourceUri = value;
         // The first instance set to a URI loads it and becomes the cached copy. Later instances
         // merge that copy instead of parsing the source again.
         if (!_sharedDictionaries.ContainsKey(value))
         {
            base.Source = value;
            _sharedDictionaries.Add(value, this);
         }
         else
         {
            MergedDictionaries.Add(_sharedDictionaries[value]);
         }
      }
   }

   /// <summary>
   /// Private field to store the source URI.
   /// </summary>
   private Uri? _sourceUri;

}
