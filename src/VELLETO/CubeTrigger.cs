/*
 * Controls a block that shrinks toward the player, takes its tint from a shared color, and reacts
 * once the player reaches its depth. Start ties the color to the particles and the material.
 * OnEnable restarts the shrink. IsTouch decides when contact happens. OnCollisionWithPlayer adds
 * score, removes the block, and pushes the added-speed value to 2 before easing it back to 1.
 */
using DG.Tweening;
using UnityEngine;
using UniRx;
using System;

namespace VELLETO
{
    public class CubeTrigger : TriggerHelper
    {
        public FloatValue playerSpeedValue;
        public BoolValue blockShowBool;
        public IntValue blockHitNumValue;
        public ColorValue mainColorValue;

        public Material blockMat;
        public ParticleSystem atPart;
        ReactiveProperty<Color> tweenColor;

        private Vector3 startScale = new Vector3(400f, 400f, 1f);
        private Vector3 endScale = new Vector3(8f, 8f, 1f);
        public MeshRenderer mesh;
        public FloatValue playerAddSpeedValue;
        public IntValue scoreValue;

        
        void Start(){
            int tintId = Shader.PropertyToID("_TintColor");
            // AddTo ends this subscription when the component is destroyed. Each incoming color
            // has its alpha forced to 0.1 before it reaches the particles and the material.
            mainColorValue.prop.Subscribe(c =>
            {
                var m = atPart.main;
                c.a = 0.1f;
                m.startColor = c;
                c.a = 0.1f;
                blockMat.SetColor(tintId, c);
            }).AddTo(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The scale is reset before the tween so that every activation runs the same
            // 1.7-second shrink, from 400 to 8 on x and y.
            transform.localScale = startScale;
            transform.DOScale(endScale, 1.7f);
        }


        protected override bool IsTouch()
        {
            // Contact means the z gap is smaller than one frame of player travel. For example, a
            // speed of 50 at 0.02 s per frame gives a 1-unit window.
            return Mathf.Abs(transform.position.z - playerTransform.position.z) < playerSpeedValue.prop.Value * Time.deltaTime;

        }

        public override void OnCollisionWithPlayer()
        {
            scoreValue.prop.Value += 10;
            BroadcastMessage("Explode");
            ObjectPooling.Despawn(gameObject);
            player.DoHitBlock();
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Midium);
            blockShowBool.prop.Value = false;
            blockHitNumValue.prop.Value += 1;

            // Added speed rises to 2 over 0.2 s. After a further 0.2 s delay, it falls to 1 over
            // 0.05 s.
            DOTween.To(() => playerAddSpeedValue.prop.Value, x => playerAddSpeedValue.prop.Value = x, 2, .2f)
                .OnComplete(() =>
                {
                    DOTween.To(() => playerAddSpeedValue.prop.Value, x => playerAddSpeedValue.prop.Value = x, 1, .05f).SetDelay(.2f);
                });
        }
    }
}
