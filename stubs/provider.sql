-- Stand-in for the host program's own provider table, in its plainest form: loaded with schema.sql.
CREATE TABLE IF NOT EXISTS provider (
	ProvNum BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Abbr VARCHAR(255) NOT NULL DEFAULT ''
);
