using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class LocationEnvironmentData : ScriptableObject
{
    [SerializeField] private List<GameObject> _environmentDecors;
    [SerializeField] private List<GameObject> _underConstructionDecors;

    [SerializeField] private Material _groundMaterial;
    [SerializeField] private Material _groundMaterialUnderConstruction;
    [SerializeField] private Material _groundMaterialEnvironment;

    [SerializeField] private WeatherParticle _weatherParticle;


    public List<GameObject> EnvironmentDecors => _environmentDecors;
    public List<GameObject> UnderConstructionDecors => _underConstructionDecors;
    public Material GroundMaterial => _groundMaterial;
    public Material GroundMaterialUnderConstruction => _groundMaterialUnderConstruction;
    public Material GroundMaterialEnvironment => _groundMaterialEnvironment;
    public WeatherParticle WeatherParticle => _weatherParticle;
}
