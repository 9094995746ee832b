// FuseAnaliticsTrackController is declared in this namespace, while its callers across the
// project name it without importing it; one project-wide import joins the two.
global using Assets.Scripts.myscripts.controllery_stat;
