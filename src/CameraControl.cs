/*
 * Points the ProCamera2D follow camera at a given object, toggles full-screen red, black and white
 * overlay objects, shakes by preset index, and reads or enters ProCamera2D rooms. ZoomInWin tweens
 * the orthographic size down to 1 in 0.05 seconds, then on completion back up to 3.5 over 2
 * seconds; both tweens write through properties that keep cameraSize and the camera in step.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	/// <summary>
	/// Tween start value: the zoom reads this instead of the camera, so it should match the
	/// camera's real size when ZoomInWin runs.
	/// </summary>
	private float cameraSize = 3.5f;

    public Camera _CameraMain;
    
    public GameObject redScreen;

    public GameObject blackScreen;

    public GameObject whiteScreen;
    
    public ProCamera2DRooms _room;

	// Start is called before the first frame update
	private void Start()
    {
		
    }

	public void ChangeCameraMoveTarget(GameObject player)
	{
		// Clearing existing targets first leaves the given object as the only one followed.
		ProCamera2D.Instance.RemoveAllCameraTargets(0);
		ProCamera2D.Instance.AddCameraTarget(player.transform, 1, 1, 0, new Vector2(0, 1));
	}
	
	public void RedScreenShow()
	{
		redScreen.SetActive(true);
	}
	
	public void RedScreenHidden()
	{
		redScreen.SetActive(false);
	}

	public void WhiteScreenShow()
	{
		whiteScreen.SetActive(true);
	}
	
	public void WhiteScreenHidden()
	{
		whiteScreen.SetActive(false);
	}
	
    public void BlackScreenShow()
	{
		blackScreen.SetActive(true);
	}
	
	public void BlackScreenHidden()
	{
		blackScreen.SetActive(false);
	}
	
	public void ShakeCameraUp()
	{
		ProCamera2DShake.Instance.Shake(4);
	}
	
	public void ShakeCameraHit()
	{
		ProCamera2DShake.Instance.Shake(3);
	}

	public void ShakeCameraHitShanPing()
	{
		ProCamera2DShake.Instance.Shake(2);
	}

	public float GetPosRoom(int roomIndex)
	{
		return _room.Rooms[roomIndex].Dimensions.x;
	}
	
	public float GetWidthRoom(int roomIndex)
	{
		return _room.Rooms[roomIndex].Dimensions.width;
	}
	
	public void SetRoom(int id)
	{
		
		_room.EnterRoom(id, true);
	}

	public void ZoomInWin()
	{
		DOTween.To(() => SubCameraValue, x => SubCameraValue = x, 1f, 0.05f).OnComplete(ZoomOutWin);
	}

	private float SubCameraValue
	{
		get { return cameraSize; }
		set
		{
			cameraSize = value;
			_CameraMain.orthographicSize = value;
		}
	}

	private void ZoomOutWin()
	{
		cameraSize = 1f;
		DOTween.To(() => AddCameraValue, x => AddCameraValue = x, 3.5f, 2f);
	}

	private float AddCameraValue
	{
		get { return cameraSize; }
		set
		{
			cameraSize = value;
			_CameraMain.orthographicSize = value;
		}
	}
}
