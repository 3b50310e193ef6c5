/*
 * Draws a unit's health bar, and an energy or bullet bar when the unit has energy, as pairs of
 * separate world-space planes: a colored left plane for the filled part and a dark right plane for
 * the empty part. ManualStart reads the unit's config, picks the colored prefab by the owner's
 * relation to the local player, creates the planes and lays them out once. After that, LateUpdate
 * repositions them every frame. Percentages are rounded to segments, so scales and texture
 * settings are rewritten only when the shown segment changes. SetOffset stacks the bar on another
 * transform, and listeners hear of value changes.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Attackable))]
public class HealthBar : Script
{
    /// <summary>
    /// The health bar has 8 segments. This is also the reference count in the energy width ratios.
    /// </summary>
    private const float BarSegmenCount = 8f;
    /// <summary>
    /// ManualStart sets this to 8. In bullet mode GetEnergySegment replaces it with
    /// config.MaxEnergy, so each bullet is one segment.
    /// </summary>
    private float energyBarSegmenCount;

    /// <summary>
    /// Toggles both the active state and the renderers. The right plane of each pair is touched
    /// only when the left one exists, because ManualStart creates them together. On the first
    /// ManualStart the planes don't exist yet, so only the flag is set.
    /// </summary>
    public void SetVisible(bool aVisible)
    {
        visible = aVisible;

        if (leftPlane != null)
        {
            leftPlane.SetActive(aVisible);
            rightPlane.SetActive(aVisible);
        }

        if (leftPlane != null)
        {
            leftPlane.renderer.enabled = aVisible;
            rightPlane.renderer.enabled = aVisible;
        }

        if (leftPlaneEnergy != null)
        {
            leftPlaneEnergy.renderer.enabled = aVisible;
            rightPlaneEnergy.renderer.enabled = aVisible;
        }
        if (leftPlaneEnergy != null)
        {
            leftPlaneEnergy.SetActive(aVisible);
            rightPlaneEnergy.SetActive(aVisible);
        }
    }
    /// <summary>
    /// UpdateBarSize reads this flag; when it is false, the planes' renderers are switched off.
    /// </summary>
    internal bool
        visible;
    internal Attackable attackable;
    /// <summary>
    /// True when config.MaxEnergy is positive. It decides whether energy planes are created,
    /// updated and destroyed.
    /// </summary>
    private bool needEnergy;
    /// <summary>
    /// Extra height from SetOffset, added to origin in the unit's local space.
    /// </summary>
    private Vector3 offset;

    private GameObject leftPlane;
    private GameObject rightPlane;

    private HPListener hpListener;
    private EnergyListener energyListener;


    private GameObject leftPlaneEnergy;
    private GameObject rightPlaneEnergy;

    /// <summary>
    /// Local-space anchor of the bar. UpdateBarSize rotates it by the unit's rotation.
    /// </summary>
    private Vector3 origin;
    private UnitLevelConfig config;
    /// <summary>
    /// Transform the bar follows. It is this object by default, or the transform passed to
    /// SetOffset.
    /// </summary>
    private Transform unit;
    private Vector3 energyOffset;
    /// <summary>
    /// When greater than 1, ShowHealthbar keeps the bar visible even at full health and energy.
    /// </summary>
    private int totalCount;
    /// <summary>
    /// Last segment applied to the plane scales. Segments lie in 0..1, so the -1 set in ManualStart
    /// forces the first rescale.
    /// </summary>
    private float currentHpSegment;
    private float currentEnergySegment;
    /// <summary>
    /// Resource path of the current colored prefab. A repeated ManualStart reuses the existing
    /// planes unless this path changes.
    /// </summary>
    private string healthBar;
    /// <summary>
    /// Previous value sent toward the listener. A change of more than 0.0001 triggers a
    /// notification.
    /// </summary>
    private float lastHp;
    private float lastEnergy;
    private Vector3 healthBarSize;

    internal void ManualStart()
    {
        // Out-of-range values, so the first UpdateBarSize always applies scales and textures.
        currentHpSegment = -1f;
        currentEnergySegment = -1f;

        energyBarSegmenCount = BarSegmenCount;

        // On a repeated call this reactivates planes that SetVisible(false) had hidden.
        SetVisible(true);

        attackable = this.GetComponentAssert<Attackable>();
        config = attackable.config;

        origin = config.HealthBarOffset;
        needEnergy = config.MaxEnergy > float.Epsilon;
        // Resets unit to this transform and totalCount to 1.
        ClearOffset();

        healthBarSize = config.HealthBarSize;

        if (attackable != null && attackable.IsCurrentPlayerHero())
        {
            // The local player's own hero gets a bar 1.5 times larger, e.g. a size of (1, 0.1)
            // becomes (1.5, 0.15).
            healthBarSize *= 1.5f;
        }

        // The energy bar sits one bar height below the health bar.
        energyOffset = new Vector3(0, -healthBarSize.y * 1f, 0);


        string newHealthBar;
        // Enemy gives red, friend gives green, any other relation gives gray.
        if (The.Players.Local.IsEnemy(attackable.player))
        {
            newHealthBar = "HealthBar/HealthBarRed";
        }
        else
            if (The.Players.Local.IsFriend(attackable.player))
            {
                newHealthBar = "HealthBar/HealthBarGreen";
            }
            else
            {
                newHealthBar = "HealthBar/HealthBarGray";
            }

        // The color changed, so the old colored and black planes are destroyed and the code below
        // rebuilds both.
        if (healthBar != newHealthBar)
        {
            if (leftPlane != null) UnityEngine.Object.Destroy(leftPlane);
            if (rightPlane != null) UnityEngine.Object.Destroy(rightPlane);
            leftPlane = null;
            rightPlane = null;
            healthBar = newHealthBar;
        }

        if (leftPlane == null)
        {
            leftPlane = Instantiate(Resources.Load(newHealthBar, typeof(GameObject))) as GameObject;
            leftPlane.name = transform.name + " Green";
        }

        if (rightPlane == null)
        {
            // The black plane shows the empty part and is recreated alongside the colored one.
            rightPlane = Instantiate(Resources.Load("HealthBar/HealthBarBlack", typeof(GameObject))) as GameObject;
            rightPlane.name = transform.name + " Red";
        }


        // Bullet-mode prefabs versus energy prefabs. Once created, a pair is kept on later calls
        // even if ShowBullets changes.
        if (needEnergy)
        {
            if (attackable.ShowBullets)
            {
                if (leftPlaneEnergy == null)
                {
                    leftPlaneEnergy = Instantiate(Resources.Load("HealthBar/BulletBarBlue", typeof(GameObject))) as GameObject;
                    leftPlaneEnergy.name = transform.name + " Blue";
                }
                if (rightPlaneEnergy == null)
                {
                    rightPlaneEnergy = Instantiate(Resources.Load("HealthBar/BulletBarBlack", typeof(GameObject))) as GameObject;
                    rightPlaneEnergy.name = transform.name + " Black";
                }
            }
            else
            {
                if (leftPlaneEnergy == null)
                {
                    leftPlaneEnergy = Instantiate(Resources.Load("HealthBar/EnergyBarBlue", typeof(GameObject))) as GameObject;
                    leftPlaneEnergy.name = transform.name + " Blue";
                }
                if (rightPlaneEnergy == null)
                {
                    rightPlaneEnergy = Instantiate(Resources.Load("HealthBar/EnergyBarBlack", typeof(GameObject))) as GameObject;
                    rightPlaneEnergy.name = transform.name + " Black";
                }
            }
        }
        UpdateBarSize();
    }

    /// <summary>
    /// Lays out the planes around the point origin + offset, rotated into the unit's frame. The
    /// filled plane is x*s wide and centered at point - x*(1-s)/2; the empty plane is x*(1-s) wide
    /// and centered at point + x*s/2. Example with x=1 and s=0.75: the filled plane spans
    /// -0.5..0.25 and the empty one spans 0.25..0.5. The horizontal spread is along world X, not
    /// rotated. Texture scale and offset crop each plane's texture to its share instead of
    /// stretching it.
    /// </summary>
    void UpdateBarSize()
    {
        // The else branch assumes the planes exist. LateUpdate waits for leftPlane, and
        // ManualStart creates the planes before calling this.
        if (ShowHealthbar() && unit != null && visible)
        { // hp
            Vector3 point = unit.position + unit.rotation * (origin + offset);
            float hp = attackable.HpPercent;
            // The listener is called only on a real change, not every frame. lastHp starts at 0,
            // so a unit at full health notifies on its first pass.
            if (hpListener != null && Math.Abs(lastHp - hp) > 0.0001f)
            {
                hpListener.updateHp(attackable.HpPercent);
            }
            lastHp = hp;
            float segmentHP = GetHpSegment(hp);
            float rightSizeHP = segmentHP;
            float leftSizeHP = 1f - segmentHP;

            leftPlane.renderer.enabled = visible;
            rightPlane.renderer.enabled = visible;
            // Exact comparison works because both values come from the same GetHpSegment rounding.
            if (segmentHP != currentHpSegment)
            {
                currentHpSegment = segmentHP;
                leftPlane.transform.localScale = new Vector3(healthBarSize.x * rightSizeHP, healthBarSize.y, 0);
                rightPlane.transform.localScale = new Vector3(healthBarSize.x * leftSizeHP, healthBarSize.y, 0);

                leftPlane.transform.renderer.material.mainTextureScale = new Vector2(rightSizeHP, 1f);
                leftPlane.transform.renderer.material.mainTextureOffset = new Vector2((1f - rightSizeHP), 0);
                rightPlane.transform.renderer.material.mainTextureScale = new Vector2(leftSizeHP, 1f);
            }
            // Positions are updated every frame because the unit moves, while scales change only
            // with the segment.
            leftPlane.transform.position = point - new Vector3(healthBarSize.x * leftSizeHP / 2f, 0, 0);
            rightPlane.transform.position = point + new Vector3(healthBarSize.x * rightSizeHP / 2f, 0, 0);

            // energy
            if (needEnergy)
            {
                float energy = attackable.EnergyPercent;
                if (energyListener != null && Math.Abs(lastEnergy - energy) > 0.0001f)
                {
                    energyListener.updateEnergy(attackable.EnergyPercent);
                }
                lastEnergy = energy;
                float segmentEnergy = GetEnergySegment(energy);


                float rightSize = segmentEnergy;

                float leftSize = 1f - segmentEnergy;

                if (attackable.config.MaxEnergy > float.Epsilon)
                {
                    leftPlaneEnergy.renderer.enabled = visible;
                    rightPlaneEnergy.renderer.enabled = visible;
                }

                // In bullet mode the widths are multiplied by energyBarSegmenCount/8 and divided
                // by this same ratio. The two cancel, so the widths stay healthBarSize.x times the
                // fraction, and the height is fixed at 0.25.
                float curMaxEnergy = energyBarSegmenCount / BarSegmenCount;
                if (Math.Abs(segmentEnergy - currentEnergySegment) > 0.0001f)
                {
                    currentEnergySegment = segmentEnergy;
                    if (attackable.ShowBullets)
                    {
                        leftPlaneEnergy.transform.localScale = new Vector3(healthBarSize.x * rightSize * energyBarSegmenCount / BarSegmenCount / curMaxEnergy, 0.25f, 0);
                        rightPlaneEnergy.transform.localScale = new Vector3(healthBarSize.x * leftSize * energyBarSegmenCount / BarSegmenCount / curMaxEnergy, 0.25f, 0);

                        // Repeats the texture once per remaining bullet. Example: MaxEnergy 6 with
                        // 4 bullets left gives a segment of 4/6, a scale of -4 here and -2 on the
                        // black plane; the negative sign mirrors the texture.
                        leftPlaneEnergy.transform.renderer.material.mainTextureScale = new Vector2(-energyBarSegmenCount * rightSize, 1f);
                        leftPlaneEnergy.transform.renderer.material.mainTextureOffset = new Vector2(0, 0);

                        rightPlaneEnergy.transform.renderer.material.mainTextureScale = new Vector2(-energyBarSegmenCount * leftSize, 1f);

                    }
                    else
                    {
                        leftPlaneEnergy.transform.localScale = new Vector3(healthBarSize.x * rightSize, healthBarSize.y, 0);
                        rightPlaneEnergy.transform.localScale = new Vector3(healthBarSize.x * leftSize, healthBarSize.y, 0);

                        leftPlaneEnergy.transform.renderer.material.mainTextureScale = new Vector2(rightSize, 1f);
                        leftPlaneEnergy.transform.renderer.material.mainTextureOffset = new Vector2((1f - rightSize), 0);

                        rightPlaneEnergy.transform.renderer.material.mainTextureScale = new Vector2(leftSize, 1f);
                    }
                }

                if (attackable.ShowBullets)
                {
                    // Same centering as the health planes, shifted down by energyOffset in the
                    // unit's rotated frame.
                    leftPlaneEnergy.transform.position = unit.position + unit.rotation * (origin + offset + energyOffset) - new Vector3(healthBarSize.x * leftSize * (energyBarSegmenCount / BarSegmenCount) / 2f / curMaxEnergy, 0, 0);
                    rightPlaneEnergy.transform.position = unit.position + unit.rotation * (origin + offset + energyOffset) + new Vector3(healthBarSize.x * rightSize * (energyBarSegmenCount / BarSegmenCount) / 2f / curMaxEnergy, 0, 0);

                }
                else
                {
                    leftPlaneEnergy.transform.position = unit.position + unit.rotation * (origin + offset + energyOffset) - new Vector3(healthBarSize.x * leftSize / 2f, 0, 0);
                    rightPlaneEnergy.transform.position = unit.position + unit.rotation * (origin + offset + energyOffset) + new Vector3(healthBarSize.x * rightSize / 2f, 0, 0);
                }
            }


        }
        else
        {
            // Hidden, dead or not worth showing: every renderer is turned off, but the planes stay
            // active.
            leftPlane.renderer.enabled = false;
            rightPlane.renderer.enabled = false;
            if (needEnergy)
            {
                leftPlaneEnergy.renderer.enabled = false;
                rightPlaneEnergy.renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Rounds to the nearest segment. Example in energy mode: 0.6*8=4.8 rounds to 5, giving 0.625.
    /// Example in bullet mode: MaxEnergy 6 and 0.6*6=3.6 round to 4, giving 4/6. This is only
    /// reached when needEnergy is set, so MaxEnergy is positive.
    /// </summary>
    private float GetEnergySegment(float energy)
    {
        if (attackable.ShowBullets)
        {
            energyBarSegmenCount = attackable.config.MaxEnergy;
        }
        return Mathf.Round(energy * energyBarSegmenCount) / energyBarSegmenCount;
    }

    /// <summary>
    /// Rounds up, so any remaining health shows at least one segment. Examples: 0.01 becomes 0.125,
    /// 0.75 stays 0.75 and 0.76 becomes 0.875.
    /// </summary>
    private float GetHpSegment(float hp)
    {
        return Mathf.Ceil(hp * BarSegmenCount) / BarSegmenCount;
    }

    private void LateUpdate()
    {
        // Does nothing until ManualStart has created the planes.
        if (leftPlane != null)
        {
            UpdateBarSize();
        }
    }

    bool ShowHealthbar()
    {
        // Shown only while the unit is alive and either the bar is stacked, health is damaged but
        // above zero, energy is below full, or the unit is a hero. Example: a lone full-health,
        // full-energy non-hero shows no bar.
        return attackable != null && attackable.IsAlive() &&
            (totalCount > 1 || (attackable.HP > 0f && attackable.HpPercent < 0.9999f) || attackable.EnergyPercent < 0.9999f || attackable.IsHero());
    }

    private void OnDestroy()
    {
        // The planes are created without a parent, so they don't go away with this object and must
        // be destroyed here.
        if (leftPlane != null)
        {
            Destroy(leftPlane);
            Destroy(rightPlane);
        }

        if (leftPlaneEnergy != null)
        {
            Destroy(leftPlaneEnergy);
            Destroy(rightPlaneEnergy);
        }
    }

    /// <summary>
    /// Set level of offset.
    /// </summary> 
    public float SetOffset(Transform _unit, float baseOffset, int totalCount)
    {
        unit = _unit;
        // Stacked height, added in the unit's local space.
        offset = new Vector3(0, baseOffset, 0);
        this.totalCount = totalCount;
        // Returns the base height for the next bar stacked above this one. Example: base 0.5 with
        // height 0.1 and an energy bar gives 0.7. healthBarSize comes from ManualStart, so call
        // that first.
        return baseOffset + healthBarSize.y * (needEnergy ? 2 : 1);
    }
    public void ClearOffset()
    {
        offset = Vector3.zero;
        totalCount = 1;
        // Leaves unit unchanged when no transform is available.
        if (transform != null)
        {
            unit = transform;
        }
    }

    public void SetListener(HPListener listener)
    {
        hpListener = listener;
        // Pushes the current value at once so the listener starts in sync. attackable is set in
        // ManualStart, so call that first.
        hpListener.updateHp(attackable.HpPercent);
    }

    public void SetEnergyListener(EnergyListener listener)
    {
        energyListener = listener;
        energyListener.updateEnergy(attackable.EnergyPercent);
    }
}
