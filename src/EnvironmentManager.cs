/*
 * Picks one environment preset at random on Awake and applies it in Start, setting the table
 * sprites and colours, the table-top material, the main camera's background colour and the ball
 * mesh.
 */
using UnityEngine;

public class EnvironmentManager : MonoBehaviour
{
	public static EnvironmentManager Instance;

	public int index;

	public SpriteRenderer rightSpriteRenderer;
	public SpriteRenderer middleSpriteRenderer;

	public MeshRenderer tableTopMeshRenderer;
	public SpriteRenderer tableSideSpriteRenderer;
	public SpriteRenderer tableShadowSpriteRenderer;
	public SpriteRenderer tableButtomSpriteRenderer;

	public Environments[] environments;

	/// <summary>
	/// One theme; each field feeds one of the renderers above, the camera background or the ball.
	/// </summary>
	[System.Serializable]
	public class Environments
	{
		[Header("Top")]
		public Sprite rightSprite;
		public Sprite middleSprite;

		[Header("Middle")] 
		public Material tableTopMaterial;
		public Color tableSideColor;

		[Header("Down")]
		public Color tableShadowColor;
		public Color tableButtomColor;

		[Header("Color")]
		public Color cameraColor;
		
		[Header("Ball")]
		public Mesh ballMesh;
	}

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}

		// The int overload of Random.Range excludes the maximum, so index is 0 to Length-1; an
		// empty array leaves index at 0 and makes ChangeEnvironment throw.
		index = Random.Range(0, environments.Length);
	}

	void Start()
	{
		// Runs after every Awake, so Ball.Instance has already been set by the time it is used
		// below.
		ChangeEnvironment();
	}

	public void ChangeEnvironment()
	{
		rightSpriteRenderer.sprite = environments[index].rightSprite;

		middleSpriteRenderer.sprite = environments[index].middleSprite;

		tableTopMeshRenderer.material = environments[index].tableTopMaterial;
		
		tableSideSpriteRenderer.color = environments[index].tableSideColor;
		
		tableShadowSpriteRenderer.color = environments[index].tableShadowColor;
		
		tableButtomSpriteRenderer.color = environments[index].tableButtomColor;
		
		Camera.main.backgroundColor = environments[index].cameraColor;

		// Replaces the mesh on the ball's own filter.
		Ball.Instance.ballMeshFilter.mesh = environments[index].ballMesh;
	}
}
