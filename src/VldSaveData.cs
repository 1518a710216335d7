/*
 * Saves and restores camera, light and model settings in numbered slot files under
 * Application.persistentDataPath. VldSave.Save raises SaveEvent so subscribers fill a fresh
 * VldSaveData, then writes it with BinaryFormatter. Load reads a slot back through
 * VersionDeserializationBinder and raises LoadEvent so subscribers can apply the result.
 * VldSaveData controls its own format, writing every value under a string key and reading the same
 * keys in its deserializing constructor. Reset deletes a slot file and IsSaveDataAvailable checks
 * that it exists.
 */
using UnityEngine;

using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;

/// <summary>
/// Nine floats that GetObjectData writes one by one under their own keys, so the struct itself is
/// never handed to the formatter.
/// </summary>
public struct CameraData
{
    public float camera_RotSide;
    public float camera_RotSideCur;
    public float camera_RotUp;
    public float camera_RotUpCur;
    public float camera_distance;
    public float camera_originDistance;
    public float camera_PanX;
    public float camera_PanY;
    public float target_PositionY;
}

///<summary>
///Actual SaveData structure
///</summary>
[System.Serializable]
public class VldSaveData : System.EventArgs, ISerializable
{
    ///<summary>
    ///Structured data which stores camera rotation/panning/zooming infromation
    ///</summary>
    public CameraData mainCameraData;
    /// <summary>
    /// As a struct field, its members can be set in place on the save object
    /// (data.lightCameraData.camera_PanX = v); copying it to a local and editing the copy leaves
    /// the save unchanged.
    /// </summary>
    public CameraData lightCameraData;

    public float light_intensity;
    public int model_pose;
    public int model_layer;

    /// <summary>
    /// All values start at zero until SaveEvent handlers fill them.
    /// </summary>
    public VldSaveData()
    {
    }
    /// <summary>
    /// BinaryFormatter calls this constructor on load because the class implements ISerializable.
    /// Each key must match one written by GetObjectData, and a missing key makes GetValue throw
    /// SerializationException, so adding or renaming a value means changing both methods together.
    /// </summary>
    public VldSaveData(SerializationInfo info, StreamingContext ctxt)
    {// These rows form Deserialization data

        mainCameraData.camera_RotSide = (float)info.GetValue("camera_RotSide", typeof(float));
        mainCameraData.camera_RotSideCur = (float)info.GetValue("camera_RotSideCur", typeof(float));
        mainCameraData.camera_RotUp = (float)info.GetValue("camera_RotUp", typeof(float));
        mainCameraData.camera_RotUpCur = (float)info.GetValue("camera_RotUpCur", typeof(float));
        mainCameraData.camera_distance = (float)info.GetValue("camera_distance", typeof(float));
        mainCameraData.camera_originDistance = (float)info.GetValue("camera_originDistance", typeof(float));
        mainCameraData.camera_PanX = (float)info.GetValue("camera_PanX", typeof(float));
        mainCameraData.camera_PanY = (float)info.GetValue("camera_PanY", typeof(float));
        // The field is target_PositionY but its key is camera_targetPositionY; the light copy
        // below uses light_targetPositionY.
        mainCameraData.target_PositionY = (float)info.GetValue("camera_targetPositionY", typeof(float));


        // lightCameraData keeps the camera_ field names but is stored under light_ keys.
        lightCameraData.camera_RotSide = (float)info.GetValue("light_RotSide", typeof(float));
        lightCameraData.camera_RotSideCur = (float)info.GetValue("light_RotSideCur", typeof(float));
        lightCameraData.camera_RotUp = (float)info.GetValue("light_RotUp", typeof(float));
        lightCameraData.camera_RotUpCur = (float)info.GetValue("light_RotUpCur", typeof(float));
        lightCameraData.camera_distance = (float)info.GetValue("light_distance", typeof(float));
        lightCameraData.camera_originDistance = (float)info.GetValue("light_originDistance", typeof(float));
        lightCameraData.camera_PanX = (float)info.GetValue("light_PanX", typeof(float));
        lightCameraData.camera_PanY = (float)info.GetValue("light_PanY", typeof(float));
        lightCameraData.target_PositionY = (float)info.GetValue("light_targetPositionY", typeof(float));

        light_intensity = (float)info.GetValue("light_intensity", typeof(float));

        model_pose = (int)info.GetValue("model_pose", typeof(int));
        model_layer = (int)info.GetValue("model_layer", typeof(int));
    }

    /// <summary>
    /// Values are stored by key, so these calls need not follow the constructor's read order; here
    /// light_intensity sits between the two camera groups.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
        // This block describes how data structured for serialization

        info.AddValue("camera_RotSide", mainCameraData.camera_RotSide);
        info.AddValue("camera_RotSideCur", mainCameraData.camera_RotSideCur);
        info.AddValue("camera_RotUp", mainCameraData.camera_RotUp);
        info.AddValue("camera_RotUpCur", mainCameraData.camera_RotUpCur);
        info.AddValue("camera_distance", mainCameraData.camera_distance);
        info.AddValue("camera_originDistance", mainCameraData.camera_originDistance);
        info.AddValue("camera_PanX", mainCameraData.camera_PanX);
        info.AddValue("camera_PanY", mainCameraData.camera_PanY);
        info.AddValue("camera_targetPositionY", mainCameraData.target_PositionY);

        info.AddValue("light_intensity", light_intensity);

        info.AddValue("light_RotSide", lightCameraData.camera_RotSide);
        info.AddValue("light_RotSideCur", lightCameraData.camera_RotSideCur);
        info.AddValue("light_RotUp", lightCameraData.camera_RotUp);
        info.AddValue("light_RotUpCur", lightCameraData.camera_RotUpCur);
        info.AddValue("light_distance", lightCameraData.camera_distance);
        info.AddValue("light_originDistance", lightCameraData.camera_originDistance);
        info.AddValue("light_PanX", lightCameraData.camera_PanX);
        info.AddValue("light_PanY", lightCameraData.camera_PanY);
        info.AddValue("light_targetPositionY", lightCameraData.target_PositionY);

        info.AddValue("model_pose", model_pose);
        info.AddValue("model_layer", model_layer);
    }
}

///<summary>
///Save object, calls saving routine and broadcasts SaveEvent and LoadEvent. Uses VldSaveData class as data
///</summary>
public class VldSave
{

    ///<summary>
    ///Load/Save event
    ///</summary>
    public delegate void VldSaveEventHandler(object sender, VldSaveData e);

    ///<summary>
    ///Load event. broadcasted each time upon loading save
    ///</summary>
    public static event VldSaveEventHandler LoadEvent;
    ///<summary>
    ///Save event. broadcasted each time to gather save information from other objects
    ///</summary>
    public static event VldSaveEventHandler SaveEvent;

    ///<summary>
    ///Invokes event to gather save info, then stores save data in the persistent data folder.
    ///</summary>
    public void Save(int slot) {

        VldSaveData tmpVldSaveData = new VldSaveData();
        // Each subscriber writes its part into the same object; at least one handler must be
        // subscribed, since raising an event with none throws.
        SaveEvent(this, tmpVldSaveData);

        // Slot 3 gives vldsavedata.003 and slot 12 gives vldsavedata.0012, because the slot number
        // is appended after a literal 00.
        String filename = GetPersistentDataPath() + "/vldsavedata.00" + slot;

        // FileMode.Create replaces any earlier file in this slot.
        Stream stream = File.Open(filename, FileMode.Create);
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        binaryFormatter.Binder = new VersionDeserializationBinder();

        binaryFormatter.Serialize(stream, tmpVldSaveData);
        stream.Close();
        Debug.Log("SAVE done for slot#"+slot);
    }
    ///<summary>
    ///Loads save data and invokes event to distribute it
    ///</summary>
    public VldSaveData Load(int slot) {

        // A missing file returns null at once, and LoadEvent is not raised.
        String filename = GetPersistentDataPath() + "/vldsavedata.00" + slot;
        if (!File.Exists(filename))
        {
            return null;
        }

        VldSaveData tmpVldSaveData;

        Stream stream = File.Open(filename, FileMode.Open);
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        binaryFormatter.Binder = new VersionDeserializationBinder();
        try
        {
            // The binder rejects every type except VldSaveData; any exception from Deserialize
            // still passes through the finally block, so the file is closed before the exception
            // propagates.
            tmpVldSaveData = (VldSaveData)binaryFormatter.Deserialize(stream);
        }
        finally
        {
            stream.Close();
        }
        // Subscribers get the loaded object only after the stream is closed; as in Save, LoadEvent
        // needs a subscriber or this call throws.
        LoadEvent(this, tmpVldSaveData);
        Debug.Log("LOAD done for slot#"+slot);
        return tmpVldSaveData;
    }

    ///<summary>
    ///Reset save file by deleting it
    ///</summary>
    public void Reset(int slot) {
        // Resetting an absent slot does nothing.
        if (!IsSaveDataAvailable(slot))
            return;
        String filename = GetPersistentDataPath() + "/vldsavedata.00" + slot;
        File.Delete(filename);
    }

    ///<summary>
    ///Checks if save file exists
    ///</summary>
    public bool IsSaveDataAvailable(int slot) {

        String filename = GetPersistentDataPath() + "/vldsavedata.00" + slot;
        return File.Exists(filename);
    }
    /// <summary>
    /// Single place that fixes the folder all slot file names start from.
    /// </summary>
    private static String GetPersistentDataPath()
    {
            return Application.persistentDataPath;
    }
}
