/*
 * Treats nine wedding guests as one spawnable group: spawning resets the group and spawns every
 * guest, and immunity is passed on to each guest. The group dies once nine guest deaths are
 * reported through OnAGuestDead, which awards pointsWhenAllDead as shown points and score, grants
 * the wedding achievement, and sets the group inactive with a death scroll.
 */
using UnityEngine;

public class Spawnable_Wedding : SpawnAble {
  public PooAble_WeddingGuest groomMan1;
  public PooAble_WeddingGuest groomMan2;
  public PooAble_WeddingGuest groomMan3;
  public PooAble_WeddingGuest groom;
  public PooAble_WeddingGuest priest;
  public PooAble_WeddingGuest bride;
  public PooAble_WeddingGuest bridesmaid1;
  public PooAble_WeddingGuest bridesmaid2;
  public PooAble_WeddingGuest bridesmaid3;
  
  private int m_deadGuests;
  
  public int pointsWhenAllDead = 200;
  
  
  public override void Initialize( Spawner a_spawner ) {
    base.Initialize( a_spawner );       
  }
  
  /// <summary>
  /// Left empty so that the base Start does not run for this group.
  /// </summary>
  protected override void Start() {
    // Overriding base class to do nothing    
  }
  
  /// <summary>
  /// Sets the base state fields directly instead of calling base.OnSpawn, and zeroes the death
  /// count so that each spawn needs nine new deaths.
  /// </summary>
  public override void OnSpawn() {
    m_isDeathScroll = false;
    m_timeSinceSpawned = 0f;  
    m_state = State.ACTIVE;
    transform.position = m_startingPos;
    gameObject.SetActiveRecursively( true );
    m_deadGuests = 0;
    groomMan1.OnSpawn();
    groomMan2.OnSpawn();
    groomMan3.OnSpawn();
    groom.OnSpawn();
    priest.OnSpawn();
    bride.OnSpawn();
    bridesmaid1.OnSpawn();
    bridesmaid2.OnSpawn();
    bridesmaid3.OnSpawn();
    if( lifeSound != null ) {
      lifeSound.Play(); 
    }
  }
  
  public override void MakeImmuneToBird1Round() {
    groomMan1.MakeImmuneToBird1Round();
    groomMan2.MakeImmuneToBird1Round();
    groomMan3.MakeImmuneToBird1Round();
    groom.MakeImmuneToBird1Round();
    priest.MakeImmuneToBird1Round();
    bride.MakeImmuneToBird1Round();
    bridesmaid1.MakeImmuneToBird1Round();
    bridesmaid2.MakeImmuneToBird1Round();
    bridesmaid3.MakeImmuneToBird1Round();   
  }
  
  protected override void OnDeath() {
    // Scoring   
    PointsDisplay.current.Display( pointsWhenAllDead, transform.position );
    Score.current.AddScore( pointsWhenAllDead, counterType );
    CU_Achievements.current.GrantAchievement( CU_Achievements.Achievements.ALL_WEDDING ); 
    
    m_state = State.INACTIVE;
    m_isDeathScroll = true;   
  }
  
  public void OnAGuestDead() {
    if( lifeSound != null ) {
      lifeSound.Stop(); 
    }
    m_deadGuests++;
    // Counts calls, not distinct guests, so any nine reports end the group; the sound is stopped
    // on the first report and again on each later one.
    if( m_deadGuests == 9 ) {
      OnDeath();
    }
  }
}
