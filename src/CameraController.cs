/*
 * Places the camera behind the skater each frame from the selected cCamara entry, whose index is
 * restored from and saved to Configuration. init must supply the skater before the first Update,
 * because moveCamera reads its position.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private cCamara[] _camaras;

    [SerializeField]
    public int _indiceCamara;

    private float _streetWidth;

    private Transform _skater;

    public void init(Transform pSkater, float pStreetWidth)
    {
        _skater = pSkater;
        _streetWidth = pStreetWidth;
    }

    // Use this for initialization
    void Start()
    {
        // The stored index must be below the array length; Configuration defaults it to 3.
        _indiceCamara = Configuration.Instance.getCamara();
    }

    // Update is called once per frame
    void Update()
    {
        moveCamera();
    }

    private void moveCamera()
    {
        float z = _skater.position.z;
        float x = _skater.position.x;

        Vector3 VNuevaPosicion;
        Vector3 VRotacion;

        // With Gira the camera keeps a fixed x and yaws with the skater: at x = 2 the yaw is 5
        // degrees. With PosisionFija both x and angle come from the entry; otherwise x follows the
        // skater plus the offset.
        if( _camaras[_indiceCamara].Gira == true){
            VNuevaPosicion = new Vector3(_camaras[_indiceCamara].DesplazamientoX, _camaras[_indiceCamara].Altura, z - _camaras[_indiceCamara].DesplazamientoZ);
            VRotacion = new Vector3(_camaras[_indiceCamara].AnguloX, x * 2.5f, 0);
        }else{
            if(_camaras[_indiceCamara].PosisionFija){
                VNuevaPosicion = new Vector3(_camaras[_indiceCamara].DesplazamientoX, _camaras[_indiceCamara].Altura, z - _camaras[_indiceCamara].DesplazamientoZ);
                VRotacion = new Vector3(_camaras[_indiceCamara].AnguloX, _camaras[_indiceCamara].AnguloY, 0);   
            }else{
                VNuevaPosicion = new Vector3(x + _camaras[_indiceCamara].DesplazamientoX, _camaras[_indiceCamara].Altura, z - _camaras[_indiceCamara].DesplazamientoZ);
                VRotacion = new Vector3(_camaras[_indiceCamara].AnguloX, _camaras[_indiceCamara].AnguloY, 0);
            }
        }
        // Only the positive side is capped: with street width 8 the camera x stops at 4.8.
        if (VNuevaPosicion.x > _streetWidth * 0.5f + 0.8f)
        {
            VNuevaPosicion.x = _streetWidth * 0.5f + 0.8f;
        }

        // Apply the changes
        transform.position = VNuevaPosicion;
        transform.rotation = Quaternion.Euler(VRotacion);
    }


    public void changeCamera()
    {
        _indiceCamara++;
        // Wraps to the first camera: with three entries, index 2 goes to 0.
        if (_indiceCamara == _camaras.Length)
        {
            _indiceCamara = 0;
        }

        Configuration.Instance.setCamara(_indiceCamara);
    }
}
