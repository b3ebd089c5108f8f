/*
 * Declares an empty class that has no members or behavior of its own.
 */
namespace Zalvotia.Ics.IndividualCombat.Localization;

public class IndividualCombatResource;
