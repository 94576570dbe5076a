/*
 * Every half second, once the tagged Player is found, outlines the Player's current battle target.
 * Each of the target's renderers gets its own copy of the outline material carrying that
 * renderer's texture, and the original shared materials are kept so they can be put back. When the
 * target changes, the old one is restored before the new one is outlined; with no target, the
 * outline is removed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using DG.Tweening;

public class OutlineTargetingObject : MonoBehaviour 
{
    [SerializeField]
    private Material baseOutlineMaterial;
    private List<OutlinedMeshes> _outlinedMeshesList = new List<OutlinedMeshes>();

    private Transform _outlinedObj;
    
    private GTAThirdPersonCharacter _playerPersonal;
    private GTAThirdPersonUserControl _playerUserController;

    void Start ()
    {
        InvokeRepeating("Work", 0, 0.5f);
    }

    private void Work()
    {
        if (_playerPersonal == null)
        {
            if (GameObject.FindGameObjectWithTag("Player") && GameObject.FindGameObjectWithTag("Player").GetComponent<GTAThirdPersonCharacter>())
            {
                _playerPersonal = GameObject.FindGameObjectWithTag("Player").GetComponent<GTAThirdPersonCharacter>();
                _playerUserController = _playerPersonal.GetComponent<GTAThirdPersonUserControl>();
            }

            return;
        }
        
        if (_playerUserController.BattleTarget != null)
        {
            ActivateOutline(_playerUserController.BattleTarget);
        }
        else 
        {
            if (_outlinedObj != null)
            {
                DeactivateOutline();
            }
        }
    }

    private void ActivateOutline(Transform obj)
    {
        if (_outlinedObj == null) 
        {
            InitOutline(obj);
        }
        else 
        {
            // Comparing instance ids means that when the same target is polled again, it keeps its
            // outline and no materials are rebuilt.
            if (_outlinedObj.GetInstanceID() != obj.GetInstanceID())
            {
                DeactivateOutline();
                InitOutline(obj);
            }
        }
    }

    private void DeactivateOutline()
    {
        _outlinedObj = null;

        foreach (var outLined in _outlinedMeshesList)
        {
            // Putting back the saved shared material replaces the per-renderer copy made in
            // InitOutline.
            outLined.RendMesh.sharedMaterial = outLined.BaseMaterial;
        }
        _outlinedMeshesList.Clear();
    }

    private void InitOutline(Transform obj)
    {
        _outlinedMeshesList.Clear();
        _outlinedObj = obj;
        var meshes = obj.GetComponentsInChildren<Renderer>();
        foreach (var mesh in meshes)
        {
            _outlinedMeshesList.Add(new OutlinedMeshes(mesh, mesh.sharedMaterial));
            // The outline material's texture is set before copying, so each copy carries its
            // renderer's texture; the material asset itself ends up holding the last one.
            baseOutlineMaterial.mainTexture = mesh.sharedMaterial.mainTexture;
            // A new Material is built for each renderer, so the sharedMaterial saved just above is
            // left unchanged for restoring.
            mesh.material = new Material(baseOutlineMaterial);
        }

    }

    /// <summary>
    /// Pairs a renderer with the material it had before outlining.
    /// </summary>
    private struct OutlinedMeshes
    {
        private Renderer _rendMesh;
        private Material _baseMaterial;

        public OutlinedMeshes (Renderer renderMesh, Material baseNaterial)
        {
            _rendMesh = renderMesh; 
            _baseMaterial = baseNaterial;
        }

        public Renderer RendMesh 
        {
            get { return _rendMesh; }
        }

        public Material BaseMaterial 
        {
            get { return _baseMaterial; }
        }
    }
}
