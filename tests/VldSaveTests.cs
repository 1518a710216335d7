/*
 * Uses VldSave with no scene. SaveEvent handlers fill the data before it is written to a
 * three-digit "vldsavedata" file in the persistent data path. LoadEvent hands out the data read
 * back, and Load returns that same object. Reset makes the slot unavailable again, so Load returns
 * null.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class VldSaveTests : GameTest
{
	[Fact]
	public void SaveLoadResetRoundTripsTheSlotAndRefusesOtherTypes()
	{
		VldSave save = new VldSave();
		VldSave.SaveEvent += (sender, data) =>
		{
			data.mainCameraData.camera_RotSide = 30f;
			data.mainCameraData.target_PositionY = 2.5f;
			data.lightCameraData.camera_distance = -9f;
			data.light_intensity = 0.75f;
			data.model_pose = 4;
			data.model_layer = 2;
		};
		VldSaveData loaded = null;
		VldSave.LoadEvent += (sender, data) => loaded = data;

		Assert.False(save.IsSaveDataAvailable(1));
		save.Save(1);
		Assert.True(File.Exists(Path.Combine(dataPath, "vldsavedata.001")));
		Assert.True(save.IsSaveDataAvailable(1));

		VldSaveData returned = save.Load(1);
		Assert.Same(loaded, returned);
		Assert.Equal(30f, loaded.mainCameraData.camera_RotSide);
		Assert.Equal(2.5f, loaded.mainCameraData.target_PositionY);
		Assert.Equal(-9f, loaded.lightCameraData.camera_distance);
		Assert.Equal(0.75f, loaded.light_intensity);
		Assert.Equal(4, loaded.model_pose);
		Assert.Equal(2, loaded.model_layer);

		save.Reset(1);
		Assert.False(save.IsSaveDataAvailable(1));
		Assert.Null(save.Load(1));

#pragma warning disable SYSLIB0011
		// A file holding some other serialized type makes Load throw SerializationException,
		// because it does not return the wrong type.
		using (Stream stream = File.Open(Path.Combine(dataPath, "vldsavedata.002"), FileMode.Create))
			new BinaryFormatter().Serialize(stream, new System.Collections.Generic.List<int> { 1 });
#pragma warning restore SYSLIB0011
		Assert.Throws<SerializationException>(() => save.Load(2));
	}
}
