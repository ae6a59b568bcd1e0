-- Configuration database of ZalvaBex (SQLite).
-- Dates and times are stored as text 'YYYY-MM-DD HH:MM:SS'; flags as 0 or 1.

CREATE TABLE Clientes (
    Id INTEGER PRIMARY KEY,
    Nome TEXT NOT NULL,
    CNPJ TEXT,
    TipoCobranca INTEGER NOT NULL DEFAULT 0, -- 0 FEBRABAN, 1 REGISTRADA
    Convenio INTEGER NOT NULL DEFAULT 0,
    CodigoBanco INTEGER NOT NULL DEFAULT 0,
    Carteira TEXT,
    Variacao TEXT,
    Agencia TEXT,
    Conta TEXT,
    Endereco TEXT,
    Numero TEXT,
    Bairro TEXT,
    Cidade TEXT,
    UF TEXT,
    CEP TEXT,
    SetorTributario TEXT
);

CREATE TABLE Servicos (
    Id INTEGER PRIMARY KEY,
    Nome TEXT NOT NULL,
    Ativo INTEGER NOT NULL DEFAULT 1,
    DataMaximaUso TEXT,
    MensagemBloqueio TEXT,
    HoraInicialAcesso TEXT,
    HoraFinalAcesso TEXT,
    MensagemBloqueioHorario TEXT
);

CREATE TABLE Metodos (
    Id INTEGER PRIMARY KEY,
    IdServico INTEGER NOT NULL REFERENCES Servicos(Id),
    Metodo TEXT NOT NULL,
    ComandoSQL TEXT NOT NULL
);

-- TipoObjeto: Usuarios, Serviços or Metodos, in any case, as the queries compare it upper-cased.
CREATE TABLE Acessos (
    Id INTEGER PRIMARY KEY,
    TipoObjeto TEXT NOT NULL,
    IdObjeto INTEGER NOT NULL,
    Ativo INTEGER NOT NULL DEFAULT 1,
    DataMaximaUso TEXT,
    HoraInicialAcesso TEXT NOT NULL,
    HoraFinalAcesso TEXT NOT NULL,
    MensagemBloqueio TEXT,
    MensagemBloqueioHorario TEXT
);

CREATE TABLE Usuarios (
    Id INTEGER PRIMARY KEY,
    UserID TEXT NOT NULL,
    AccessKey TEXT NOT NULL,
    Identificação TEXT,
    IP TEXT,
    TempoValidadeToken INTEGER NOT NULL DEFAULT 3600
);
