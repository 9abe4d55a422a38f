/*
 * Builds and sends telemetry events, one static method per event type. Each call creates a new
 * DynamicEvent from a fixed event name, appends the arguments with typed Add calls, and then calls
 * Send. No field names are passed, so each value is identified only by its position and by which
 * typed Add method carried it; the order of the Add calls is the event's layout. The methods share
 * no state and need no particular calling order. Every Guid parameter is taken by ref but only
 * read, so callers must pass an assignable variable, not a property or an expression.
 */
using DataPlatform;

namespace DataPlatform
{
    /// <summary>
    /// Holds only static methods and no fields, so an instance of this class carries nothing.
    /// </summary>
    public class Events
    {
		/// <summary>
		/// Sends eight values in signature order: the user id and session Guid, then page and
		/// referrer, then the integer PageTypeId as the fifth value, then the tags, template and
		/// content strings.
		/// </summary>
		public static void SendPageView (string UserId, ref System.Guid PlayerSessionId, string Page, string RefererPage, int PageTypeId, string PageTags, string TemplateId, string Content)
		{
			// A fresh event is built on every call and lives only in this local, so separate calls
			// never share a builder.
			var dynamicEvent = new DynamicEvent ("PageView");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamUnicodeString (Page);
			dynamicEvent.AddParamUnicodeString (RefererPage);
			dynamicEvent.AddParamInt32 (PageTypeId);
			dynamicEvent.AddParamUnicodeString (PageTags);
			dynamicEvent.AddParamUnicodeString (TemplateId);
			dynamicEvent.AddParamUnicodeString (Content);
			// No result of Send is checked here, so any failure handling is left to DynamicEvent.
			dynamicEvent.Send ();
		}

		/// <summary>
		/// The two integer ids come third and fourth, ahead of the page strings, unlike
		/// SendPageView where the page strings lead; here Page is the fifth value.
		/// </summary>
		public static void SendPageAction (string UserId, ref System.Guid PlayerSessionId, int ActionTypeId, int ActionInputMethodId, string Page, string TemplateId, string DestinationPage, string Content)
		{
			var dynamicEvent = new DynamicEvent ("PageAction");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamInt32 (ActionTypeId);
			dynamicEvent.AddParamInt32 (ActionInputMethodId);
			dynamicEvent.AddParamUnicodeString (Page);
			dynamicEvent.AddParamUnicodeString (TemplateId);
			dynamicEvent.AddParamUnicodeString (DestinationPage);
			dynamicEvent.AddParamUnicodeString (Content);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// Five values: UserId, session Guid, MultiplayerCorrelationId string, then GameplayModeId
		/// and DifficultyLevelId. The End and Resume session events reuse this exact prefix.
		/// </summary>
		public static void SendPlayerSessionStart (string UserId, ref System.Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId)
		{
			var dynamicEvent = new DynamicEvent ("PlayerSessionStart");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamUnicodeString (MultiplayerCorrelationId);
			dynamicEvent.AddParamInt32 (GameplayModeId);
			dynamicEvent.AddParamInt32 (DifficultyLevelId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// Sends the same five leading values as SendPlayerSessionStart, with ExitStatusId appended
		/// as the sixth.
		/// </summary>
		public static void SendPlayerSessionEnd (string UserId, ref System.Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, int ExitStatusId)
		{
			var dynamicEvent = new DynamicEvent ("PlayerSessionEnd");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamUnicodeString (MultiplayerCorrelationId);
			dynamicEvent.AddParamInt32 (GameplayModeId);
			dynamicEvent.AddParamInt32 (DifficultyLevelId);
			dynamicEvent.AddParamInt32 (ExitStatusId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// Carries only the first three session values; mode and difficulty are not sent, unlike
		/// Start, End and Resume.
		/// </summary>
		public static void SendPlayerSessionPause (string UserId, ref System.Guid PlayerSessionId, string MultiplayerCorrelationId)
		{
			var dynamicEvent = new DynamicEvent ("PlayerSessionPause");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamUnicodeString (MultiplayerCorrelationId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// The payload matches SendPlayerSessionStart value for value; only the event name differs.
		/// </summary>
		public static void SendPlayerSessionResume (string UserId, ref System.Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId)
		{
			var dynamicEvent = new DynamicEvent ("PlayerSessionResume");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamUnicodeString (MultiplayerCorrelationId);
			dynamicEvent.AddParamInt32 (GameplayModeId);
			dynamicEvent.AddParamInt32 (DifficultyLevelId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// SectionId is the second value, between UserId and the session Guid, so section payloads
		/// do not line up by position with session payloads; for example, the Guid is third here
		/// but second in SendPlayerSessionStart.
		/// </summary>
		public static void SendSectionStart (string UserId, int SectionId, ref System.Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId)
		{
			var dynamicEvent = new DynamicEvent ("SectionStart");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamInt32 (SectionId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamUnicodeString (MultiplayerCorrelationId);
			dynamicEvent.AddParamInt32 (GameplayModeId);
			dynamicEvent.AddParamInt32 (DifficultyLevelId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// Sends the six values of SendSectionStart, then ExitStatusId as the seventh.
		/// </summary>
		public static void SendSectionEnd (string UserId, int SectionId, ref System.Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, int ExitStatusId)
		{
			var dynamicEvent = new DynamicEvent ("SectionEnd");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamInt32 (SectionId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamUnicodeString (MultiplayerCorrelationId);
			dynamicEvent.AddParamInt32 (GameplayModeId);
			dynamicEvent.AddParamInt32 (DifficultyLevelId);
			dynamicEvent.AddParamInt32 (ExitStatusId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// Uses the same six-value section prefix, with ObjectiveId appended as the seventh value.
		/// </summary>
		public static void SendObjectiveStart (string UserId, int SectionId, ref System.Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, int ObjectiveId)
		{
			var dynamicEvent = new DynamicEvent ("ObjectiveStart");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamInt32 (SectionId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamUnicodeString (MultiplayerCorrelationId);
			dynamicEvent.AddParamInt32 (GameplayModeId);
			dynamicEvent.AddParamInt32 (DifficultyLevelId);
			dynamicEvent.AddParamInt32 (ObjectiveId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// ObjectiveId stays seventh and ExitStatusId follows as eighth, so the first seven values
		/// match SendObjectiveStart exactly.
		/// </summary>
		public static void SendObjectiveEnd (string UserId, int SectionId, ref System.Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, int ObjectiveId, int ExitStatusId)
		{
			var dynamicEvent = new DynamicEvent ("ObjectiveEnd");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamInt32 (SectionId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamUnicodeString (MultiplayerCorrelationId);
			dynamicEvent.AddParamInt32 (GameplayModeId);
			dynamicEvent.AddParamInt32 (DifficultyLevelId);
			dynamicEvent.AddParamInt32 (ObjectiveId);
			dynamicEvent.AddParamInt32 (ExitStatusId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// Fourteen values: the six-value section prefix, a second Guid RoundId, four role and
		/// weapon ids, and then the X, Y, Z floats last.
		/// </summary>
		public static void SendPlayerDefeated (string UserId, int SectionId, ref System.Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, ref System.Guid RoundId, int PlayerRoleId, int PlayerWeaponId, int EnemyRoleId, int EnemyWeaponId, float LocationX, float LocationY, float LocationZ)
		{
			var dynamicEvent = new DynamicEvent ("PlayerDefeated");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamInt32 (SectionId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamUnicodeString (MultiplayerCorrelationId);
			dynamicEvent.AddParamInt32 (GameplayModeId);
			dynamicEvent.AddParamInt32 (DifficultyLevelId);
			// RoundId is a second Guid, also taken by ref and only read.
			dynamicEvent.AddParamGUID (RoundId);
			dynamicEvent.AddParamInt32 (PlayerRoleId);
			dynamicEvent.AddParamInt32 (PlayerWeaponId);
			dynamicEvent.AddParamInt32 (EnemyRoleId);
			dynamicEvent.AddParamInt32 (EnemyWeaponId);
			// The location is sent as three separate float values in X, Y, Z order, not as one
			// vector.
			dynamicEvent.AddParamFloat (LocationX);
			dynamicEvent.AddParamFloat (LocationY);
			dynamicEvent.AddParamFloat (LocationZ);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// Fifteen values. The first ten match the first ten of SendPlayerDefeated. Slot eleven
		/// holds KillTypeId, where SendPlayerDefeated has EnemyWeaponId. EnemyWeaponId is appended
		/// after the three location floats as the fifteenth value, and the signature lists the
		/// parameters in that same order.
		/// </summary>
		public static void SendEnemyDefeated (string UserId, int SectionId, ref System.Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, ref System.Guid RoundId, int PlayerRoleId, int PlayerWeaponId, int EnemyRoleId, int KillTypeId, float LocationX, float LocationY, float LocationZ, int EnemyWeaponId)
		{
			var dynamicEvent = new DynamicEvent ("EnemyDefeated");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamInt32 (SectionId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamUnicodeString (MultiplayerCorrelationId);
			dynamicEvent.AddParamInt32 (GameplayModeId);
			dynamicEvent.AddParamInt32 (DifficultyLevelId);
			dynamicEvent.AddParamGUID (RoundId);
			dynamicEvent.AddParamInt32 (PlayerRoleId);
			dynamicEvent.AddParamInt32 (PlayerWeaponId);
			dynamicEvent.AddParamInt32 (EnemyRoleId);
			dynamicEvent.AddParamInt32 (KillTypeId);
			dynamicEvent.AddParamFloat (LocationX);
			dynamicEvent.AddParamFloat (LocationY);
			dynamicEvent.AddParamFloat (LocationZ);
			dynamicEvent.AddParamInt32 (EnemyWeaponId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// RoundId is second here, before SectionId, whereas it is seventh in the defeated events;
		/// MatchTypeId sits between GameplayModeId and DifficultyLevelId.
		/// </summary>
		public static void SendMultiplayerRoundStart (string UserId, ref System.Guid RoundId, int SectionId, ref System.Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int MatchTypeId, int DifficultyLevelId)
		{
			var dynamicEvent = new DynamicEvent ("MultiplayerRoundStart");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (RoundId);
			dynamicEvent.AddParamInt32 (SectionId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamUnicodeString (MultiplayerCorrelationId);
			dynamicEvent.AddParamInt32 (GameplayModeId);
			dynamicEvent.AddParamInt32 (MatchTypeId);
			dynamicEvent.AddParamInt32 (DifficultyLevelId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// Sends the eight values of SendMultiplayerRoundStart, then TimeInSeconds as a float, then
		/// ExitStatusId. The duration is taken from the caller as given; nothing here measures it.
		/// </summary>
		public static void SendMultiplayerRoundEnd (string UserId, ref System.Guid RoundId, int SectionId, ref System.Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int MatchTypeId, int DifficultyLevelId, float TimeInSeconds, int ExitStatusId)
		{
			var dynamicEvent = new DynamicEvent ("MultiplayerRoundEnd");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (RoundId);
			dynamicEvent.AddParamInt32 (SectionId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamUnicodeString (MultiplayerCorrelationId);
			dynamicEvent.AddParamInt32 (GameplayModeId);
			dynamicEvent.AddParamInt32 (MatchTypeId);
			dynamicEvent.AddParamInt32 (DifficultyLevelId);
			dynamicEvent.AddParamFloat (TimeInSeconds);
			dynamicEvent.AddParamInt32 (ExitStatusId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// CompletionPercent is passed through unchanged; nothing here clamps or scales it, so the
		/// caller decides its range.
		/// </summary>
		public static void SendGameProgress (string UserId, ref System.Guid PlayerSessionId, float CompletionPercent)
		{
			var dynamicEvent = new DynamicEvent ("GameProgress");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamFloat (CompletionPercent);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// A minimal two-value event, UserId then the session Guid. Many methods below share this
		/// exact layout and differ only in the event-name string passed to DynamicEvent.
		/// </summary>
		public static void SendGoal (string UserId, ref System.Guid PlayerSessionId)
		{
			// This name literal is the only thing that separates this event from its two-value
			// siblings, so it must stay unique when a method is copied to make a new event.
			var dynamicEvent = new DynamicEvent ("Goal");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		public static void SendScoredThreeGoalsInOneMatch (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("ScoredThreeGoalsInOneMatch");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		public static void SendSelfGoal (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("SelfGoal");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		public static void SendWonMinefieldWithoutDying (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("WonMinefieldWithoutDying");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// Uses the same two-value layout as SendGoal, so only the "Check" name tells the events
		/// apart.
		/// </summary>
		public static void SendCheck (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("Check");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		public static void SendDisrespected (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("Disrespected");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		public static void SendHeldPuckForOneHour (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("HeldPuckForOneHour");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// Uses the same two-value layout; the payload carries no location or cause, only who and
		/// in which session.
		/// </summary>
		public static void SendDeath (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("Death");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		public static void SendDefeated49nthSt (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("Defeated49nthSt");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		public static void SendGotRoughHouserMedal (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("GotRoughHouserMedal");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		public static void SendGotShotBlockerMedal (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("GotShotBlockerMedal");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		public static void SendGotUntouchableMedal (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("GotUntouchableMedal");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// The payload is identical to SendPlayedTenMinuteMatch and SendCompletedMatch, so
		/// downstream the three can be distinguished only by name.
		/// </summary>
		public static void SendCompletedTenMinuteMatch (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("CompletedTenMinuteMatch");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		public static void SendCompletedMatch (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("CompletedMatch");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		public static void SendPlayedTenMinuteMatch (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("PlayedTenMinuteMatch");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		public static void SendCompletedChallengeMode (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("CompletedChallengeMode");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// Three Guids follow the user id, in the order session, offer, product. Since all three
		/// use AddParamGUID, swapping two arguments still compiles and silently exchanges their
		/// slots.
		/// </summary>
		public static void SendViewOffer (string UserId, ref System.Guid PlayerSessionId, ref System.Guid OfferGuid, ref System.Guid ProductGuid)
		{
			var dynamicEvent = new DynamicEvent ("ViewOffer");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.AddParamGUID (OfferGuid);
			dynamicEvent.AddParamGUID (ProductGuid);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// Uses the two-value layout; the event name alone encodes which practice mode and result
		/// was reached.
		/// </summary>
		public static void SendGotGoldOnTargetPractice (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("GotGoldOnTargetPractice");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		public static void SendGotGoldOnGoaliePractice (string UserId, ref System.Guid PlayerSessionId)
		{
			var dynamicEvent = new DynamicEvent ("GotGoldOnGoaliePractice");
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamGUID (PlayerSessionId);
			dynamicEvent.Send ();
		}

		/// <summary>
		/// The widest event here, with twenty-six values in signature order. Unlike the others it
		/// does not start with UserId: two app session strings and the UInt32 UserIdType come
		/// first, and its only Guid, BingId, is the eleventh value.
		/// </summary>
		public static void SendMediaUsage (string AppSessionId, string AppSessionStartDateTime, uint UserIdType, string UserId, string SubscriptionTierType, string SubscriptionTier, string MediaType, string ProviderId, string ProviderMediaId, string ProviderMediaInstanceId, ref System.Guid BingId, ulong MediaLengthMs, uint MediaControlAction, float PlaybackSpeed, ulong MediaPositionMs, ulong PlaybackDurationMs, string AcquisitionType, string AcquisitionContext, string AcquisitionContextType, string AcquisitionContextId, int PlaybackIsStream, int PlaybackIsTethered, string MarketplaceLocation, string ContentLocale, float TimeZoneOffset, uint ScreenState)
		{
			var dynamicEvent = new DynamicEvent ("MediaUsage");
			dynamicEvent.AddParamUnicodeString (AppSessionId);
			// The start time is sent as the caller's string; no formatting or parsing happens
			// here.
			dynamicEvent.AddParamUnicodeString (AppSessionStartDateTime);
			dynamicEvent.AddParamUInt32 (UserIdType);
			dynamicEvent.AddParamUnicodeString (UserId);
			dynamicEvent.AddParamUnicodeString (SubscriptionTierType);
			dynamicEvent.AddParamUnicodeString (SubscriptionTier);
			dynamicEvent.AddParamUnicodeString (MediaType);
			dynamicEvent.AddParamUnicodeString (ProviderId);
			dynamicEvent.AddParamUnicodeString (ProviderMediaId);
			dynamicEvent.AddParamUnicodeString (ProviderMediaInstanceId);
			dynamicEvent.AddParamGUID (BingId);
			// Lengths and positions in milliseconds use unsigned 64-bit adds, so values beyond the
			// Int32 range (2,147,483,647 ms, about 24.8 days) still fit.
			dynamicEvent.AddParamUInt64 (MediaLengthMs);
			dynamicEvent.AddParamUInt32 (MediaControlAction);
			dynamicEvent.AddParamFloat (PlaybackSpeed);
			dynamicEvent.AddParamUInt64 (MediaPositionMs);
			dynamicEvent.AddParamUInt64 (PlaybackDurationMs);
			dynamicEvent.AddParamUnicodeString (AcquisitionType);
			dynamicEvent.AddParamUnicodeString (AcquisitionContext);
			dynamicEvent.AddParamUnicodeString (AcquisitionContextType);
			dynamicEvent.AddParamUnicodeString (AcquisitionContextId);
			// These flag-like values are ints sent as Int32; nothing here restricts them to 0 or
			// 1.
			dynamicEvent.AddParamInt32 (PlaybackIsStream);
			dynamicEvent.AddParamInt32 (PlaybackIsTethered);
			dynamicEvent.AddParamUnicodeString (MarketplaceLocation);
			dynamicEvent.AddParamUnicodeString (ContentLocale);
			// TimeZoneOffset is a float, so fractional values are kept; this code fixes no unit
			// for it.
			dynamicEvent.AddParamFloat (TimeZoneOffset);
			dynamicEvent.AddParamUInt32 (ScreenState);
			dynamicEvent.Send ();
		}
	}
}
