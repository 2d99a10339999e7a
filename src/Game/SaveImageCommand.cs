using System;
using System.IO;
using strange.extensions.command.impl;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Saves a photo to the device. There is no gallery here: the image file is copied into the
    /// "Photos" folder under persistentDataPath, the copy is logged and the callback told whether it
    /// worked.
    /// </summary>
    public class SaveImageCommand : Command
    {
        [Inject]
        public string imagePath { get; set; }

        [Inject]
        public Action<bool> onSaved { get; set; }

        public override void Execute()
        {
            bool tSaved = false;
            if (!string.IsNullOrEmpty(imagePath) && File.Exists(imagePath))
            {
                string tFolder = Path.Combine(Application.persistentDataPath, "Photos");
                Directory.CreateDirectory(tFolder);
                string tTarget = Path.Combine(tFolder, Path.GetFileNameWithoutExtension(imagePath) + ".png");
                File.Copy(imagePath, tTarget, true);
                Debug.Log("[SaveImage] saved photo " + tTarget);
                tSaved = true;
            }
            else
            {
                Debug.Log("[SaveImage] no image at " + imagePath);
            }
            if (onSaved != null)
            {
                onSaved(tSaved);
            }
        }
    }
}
